/*
 * Keeps the three circle-mode visibility toggles for result labels, figures and points.
 * CircleController reads them in Initialize and updates them from its commands. Copy duplicates
 * another state, and Write and Read move the flags to and from their SettingsWrapper entries.
 */
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.PointHeightEx.CircleMeasurement
{
    /// <summary>
    /// 円の設定状態
    /// </summary>
    public class CircleState
    {
        /// <summary>
        /// All three flags start false until Read or Copy sets them.
        /// </summary>
        private bool measurementResultLabelVisible;
        private bool measurementResultFigureVisible;
        private bool measurementResultPointVisible;

        /// <summary>
        /// 測定結果のラベルの表示状態の取得、設定を行います。
        /// </summary>
        public bool MeasurementResultLabelVisible
        {
            get { return measurementResultLabelVisible; }
            set { measurementResultLabelVisible = value; }
        }

        /// <summary>
        /// 測定結果の図形の表示状態の取得、設定を行います。
        /// </summary>
        public bool MeasurementResultFigureVisible
        {
            get { return measurementResultFigureVisible; }
            set { measurementResultFigureVisible = value; }
        }

        /// <summary>
        /// 測定結果の計測点の表示状態の取得、設定を行います。
        /// </summary>
        public bool MeasurementResultPointVisible
        {
            get { return measurementResultPointVisible; }
            set { measurementResultPointVisible = value; }
        }

        public void Copy(CircleState src)
        {
            this.measurementResultLabelVisible = src.measurementResultLabelVisible;
            this.measurementResultFigureVisible = src.measurementResultFigureVisible;
            this.measurementResultPointVisible = src.measurementResultPointVisible;
        }

        /// <summary>
        /// Each flag maps to one SettingsWrapper entry, and Read uses the same three entries, so
        /// the two methods must stay paired.
        /// </summary>
        public void Write(SettingsWrapper settings)
        {
            settings.Circle_ResultLabelVisible = this.measurementResultLabelVisible;
            settings.Circle_ResultFigureVisible = this.measurementResultFigureVisible;
            settings.Circle_ResultPointVisible = this.measurementResultPointVisible;
        }

        public void Read(SettingsWrapper settings)
        {
            this.measurementResultLabelVisible = settings.Circle_ResultLabelVisible;
            this.measurementResultFigureVisible = settings.Circle_ResultFigureVisible;
            this.measurementResultPointVisible = settings.Circle_ResultPointVisible;
        }
    }
}
