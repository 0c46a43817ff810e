using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DUI.SimpleProfile
{
    /// <summary>
    /// MiraTo.M3DUI.Profile.IProfileControlを継承した、単純断面図の計測パレット用のインターフェースです。
    /// </summary>
    public interface ISimpleProfileControl : IProfileControl, IControlPalette
    {
        /// <summary>
        /// 単純断面図の計測に対応するパレットコントロールの機能モードを設定します。
        /// </summary>
        /// <param name="mode">設定する機能モードを示すSimpleProfileMeasurementModeIndex列挙型の値です。</param>
        void SetMeasurementMode(SimpleProfileMeasurementModeIndex mode);
    }
}
