using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using Steema.TeeChart.Drawing;

namespace MiraTo.M3DApp.Profile.Extend
{
    /// <summary>
    /// 拡張プロファイルの計測結果をチャートに描画します。
    /// </summary>
    public interface IExtendProfileDrawer
    {
        /// <summary>
        /// 表示中の断面情報。
        /// </summary>
        ProfileResult CurrentProfileResult { set; }

        /// <summary>
        /// 計測結果を描画する。
        /// </summary>
        /// <param name="g">描画対象</param>
        /// <param name="result">計測結果</param>
        /// <returns>この描画機能が扱う結果で、描画したとき true</returns>
        bool DrawResult(Graphics3D g, IMeasurementResult result);
    }
}
