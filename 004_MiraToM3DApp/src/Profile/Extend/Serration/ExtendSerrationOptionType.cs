using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.MeasurementResultListColumn;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DUI.Profile.Extend.Serration;
using MiraTo.M3DUI.M3DChart;

namespace MiraTo.M3DApp.Profile.Extend.Serration
{
    /// <summary>
    /// サーレーションオプションクラスです。
    /// </summary>
    public class ExtendSerrationOptionType : IExtendProfileType 
    {
        #region コンストラクタ

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        private ExtendSerrationOptionType()
        { }
        #endregion

        #region プロパティ
        
        /// <summary>
        /// サーレーションオプションクラスのインスタンスを取得します。
        /// </summary>
        public static IExtendProfileType Instance { get { return instance; } }

        /// <summary>
        /// サーレーションオプションクラスの実体です。
        /// </summary>
        private static readonly ExtendSerrationOptionType instance = new ExtendSerrationOptionType();
        #endregion
    }
}
