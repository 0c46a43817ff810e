using MiraTo.D3Measurement;
using MiraTo.M3DUI.Profile;
using Steema.TeeChart.Drawing;

namespace MiraTo.M3DApp.Profile.Extend.Depth
{
    /// <summary>
    /// 深さ計測の基準データ（<see cref="IExtendDepthData"/>）をチャートに描画します。
    /// </summary>
    internal interface IExtendDepthDataDrawer
    {
        /// <summary>
        /// このクラスが描画するデータかどうか。
        /// </summary>
        bool IsDrawObject(IExtendDepthData data);

        /// <summary>
        /// 描画する。
        /// </summary>
        void Draw(ChartControlSet chartControl, Graphics3D g, CalibrationUnit xUnit, CalibrationUnit yUnit, ChartPen pen, IExtendDepthData baseData);
    }
}
