/*
 * Builds the relative point settings dialog on ResultLabelSettingForm. It has two point-drawing
 * rows, one for the base point's height point and one for the relative point, followed by the
 * inherited label settings. Each row control is exposed through a read-only property.
 */
namespace MiraTo.M3DUI.PointHeightEx.RelativePoint
{
    /// <summary>
    /// 相対点の計測の設定ダイアログ：基準点と相対点の高さ点の描画と結果ラベル
    /// </summary>
    public class RelativePointSettingForm : ResultLabelSettingForm
    {
        private readonly PointDrawingSettingControl pointHeightCtrl;
        private readonly PointDrawingSettingControl relativePointCtrl;

        public RelativePointSettingForm()
        {
            // The rows are added in this order and the label settings come after them.
            this.pointHeightCtrl = this.AddSetting("Point height", new PointDrawingSettingControl());
            this.relativePointCtrl = this.AddSetting("Relative point", new PointDrawingSettingControl());
            this.AddLabelSettings();
        }

        public PointDrawingSettingControl PointHeightCtrl
        {
            get { return this.pointHeightCtrl; }
        }

        public PointDrawingSettingControl RelativePointCtrl
        {
            get { return this.relativePointCtrl; }
        }
    }
}
