using MiraTo.D3Measurement;
using MiraTo.M3DUI.Profile;
using Steema.TeeChart.Drawing;

namespace MiraTo.M3DApp.Profile.Extend.Component
{
    /// <summary>
    /// 二次データ（<see cref="IExtendData"/>）をチャートに描画します。
    /// </summary>
    public interface IExtendDataDrawer
    {
        /// <summary>
        /// 描画する。
        /// </summary>
        /// <param name="chartControl">チャートコントロールセット</param>
        /// <param name="g">描画対象</param>
        /// <param name="xUnit">X単位</param>
        /// <param name="yUnit">Y単位</param>
        /// <param name="data">二次データ</param>
        void Draw(ChartControlSet chartControl, Graphics3D g, CalibrationUnit xUnit, CalibrationUnit yUnit, IExtendData data);
    }
}
