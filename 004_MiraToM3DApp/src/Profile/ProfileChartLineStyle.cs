/*
 * Describes how a profile chart line looks, namely whether vertices are drawn and how large they
 * are. CreateLine builds a matching M3DChartFastLine from these values, and Copy transfers both
 * values from another style.
 */
using Steema.TeeChart.Styles;
using MiraTo.M3DUI;
using MiraTo.M3DUI.M3DChart;

namespace MiraTo.M3DApp.Profile
{
    /// <summary>
    /// 断面画面のグラフの線仕様
    /// </summary>
    public class ProfileChartLineStyle
    {
        /// <summary>
        /// The marker size used when vertices are shown defaults to 4.
        /// </summary>
        private int pointSize = 4;

        #region 公開プロパティ

        /// <summary>
        /// 頂点を表示するかどうか
        /// </summary>
        public bool PointVisible
        {
            get { return pointVisible; }
            set { pointVisible = value; }
        }
        public int PointSize
        {
            get { return pointSize; }
            set { pointSize = value; }
        }
        #endregion

        #region 公開メソッド

        public void Copy(ProfileChartLineStyle src)
        {
            pointVisible = src.pointVisible;
            pointSize = src.pointSize;
        }

        /// <summary>
        /// 仕様に即した線を作る
        /// </summary>
        /// <returns>生成された線</returns>
        internal BaseLine CreateLine()
        {
            M3DChartFastLine baseLine = new M3DChartFastLine();
            // A circle marker of PointSize is attached only when PointVisible is set. Otherwise
            // LinePoint is left as the new line provides it.
            if (this.PointVisible)
            {
                M3DChartLineCirclePoint p = new M3DChartLineCirclePoint();
                p.Size = pointSize;
                baseLine.LinePoint = p;
            }
            return baseLine;
        }
        #endregion

        #region メンバ変数（プロパティに対応するもの）
        private bool pointVisible = false;
        #endregion
    }
}
