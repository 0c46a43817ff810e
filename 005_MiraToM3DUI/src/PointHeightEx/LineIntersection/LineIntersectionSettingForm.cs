/*
 * Builds the line intersection settings dialog on ResultLabelSettingForm. It adds a line-drawing
 * row and a point-drawing row, then the inherited label settings, and exposes both row controls
 * through read-only properties.
 */
namespace MiraTo.M3DUI.PointHeightEx.LineIntersection
{
    /// <summary>
    /// 直線の交点の計測の設定ダイアログ：直線と交点の高さ点の描画と結果ラベル
    /// </summary>
    public class LineIntersectionSettingForm : ResultLabelSettingForm
    {
        private readonly LineDrawingSettingControl lineCtrl;
        private readonly PointDrawingSettingControl pointHeightCtrl;

        public LineIntersectionSettingForm()
        {
            this.lineCtrl = this.AddSetting("Line", new LineDrawingSettingControl());
            this.pointHeightCtrl = this.AddSetting("Point height", new PointDrawingSettingControl());
            // The label settings come after the two drawing rows, the same order the circle and
            // relative point dialogs use.
            this.AddLabelSettings();
        }

        public LineDrawingSettingControl LineCtrl
        {
            get { return this.lineCtrl; }
        }

        public PointDrawingSettingControl PointHeightCtrl
        {
            get { return this.pointHeightCtrl; }
        }
    }
}
