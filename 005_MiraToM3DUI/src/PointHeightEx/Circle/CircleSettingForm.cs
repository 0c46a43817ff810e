/*
 * Builds the circle measurement settings dialog on top of ResultLabelSettingForm. The constructor
 * adds one line-drawing row and two point-drawing rows through AddSetting, then the inherited
 * label settings, and exposes each row's control through a read-only property so other code can
 * read and write its values.
 */
namespace MiraTo.M3DUI.PointHeightEx.Circle
{
    /// <summary>
    /// 円の計測の設定ダイアログ：円の線、構成点、中心の高さ点の描画と結果ラベル
    /// </summary>
    public class CircleSettingForm : ResultLabelSettingForm
    {
        private readonly LineDrawingSettingControl circleLineCtrl;
        private readonly PointDrawingSettingControl elementPointsCtrl;
        private readonly PointDrawingSettingControl pointHeightCtrl;

        public CircleSettingForm()
        {
            // The control that AddSetting returns is stored in a readonly field, so each property
            // hands out the control the dialog itself holds.
            this.circleLineCtrl = this.AddSetting("Circle line", new LineDrawingSettingControl());
            this.elementPointsCtrl = this.AddSetting("Element points", new PointDrawingSettingControl());
            this.pointHeightCtrl = this.AddSetting("Point height", new PointDrawingSettingControl());
            this.AddLabelSettings();
        }

        public LineDrawingSettingControl CircleLineCtrl
        {
            get { return this.circleLineCtrl; }
        }

        public PointDrawingSettingControl ElementPointsCtrl
        {
            get { return this.elementPointsCtrl; }
        }

        public PointDrawingSettingControl PointHeightCtrl
        {
            get { return this.pointHeightCtrl; }
        }
    }
}
