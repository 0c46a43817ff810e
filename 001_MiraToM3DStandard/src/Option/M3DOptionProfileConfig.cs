/*
 * Decorator base for profile configuration: it wraps another IProfileConfig and answers each
 * property by reading the wrapped config. A subclass overrides only the settings its option
 * changes and inherits the rest.
 */
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;

namespace MiraTo.M3DStandard.Option
{
    /// <summary>
    /// プロファイルコンフィグのプロダクトインハンスのデコレータです。
    /// </summary>
    internal abstract class M3DOptionProfileConfig : IProfileConfig
    {
        /// <summary>
        /// ベースコンフィグ
        /// </summary>
        private readonly IProfileConfig baseConfig;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_baseConfig">ベースコンフィグ</param>
        protected M3DOptionProfileConfig(IProfileConfig _baseConfig)
        {
            // The base is stored without a null check, and each getter reads through it, so a null
            // base makes every property access throw.
            this.baseConfig = _baseConfig;
        }

        /// <summary>
        /// プロファイルモード
        /// </summary>
        public virtual ProfileChartModeIndex[] ProfileMode 
        {
            get { return this.baseConfig.ProfileMode; }
        }

        /// <summary>
        /// 拡張プロファイルモード
        /// </summary>
        public virtual IExtendProfileType[] ExtendProfileMode
        {
            get { return this.baseConfig.ExtendProfileMode; }
        }
        /// <summary>
        /// 比較プロファイルを考慮するか設定します。
        /// </summary>
        public virtual bool ComparisonProfile
        {
            get { return this.baseConfig.ComparisonProfile; }
        }
        /// <summary>
        /// プロファイル線の初期配置を短辺基準で判別するか設定します。
        /// </summary>
        public virtual bool ProfileLineInitLocationByShortSide
        {
            get { return this.baseConfig.ProfileLineInitLocationByShortSide; }
        }

        /// <summary>
        /// プロファイルのラインスタイルの設定を取得します。
        /// </summary>
        public ProfileChartLineStyle ChartLineStyle
        {
            // This property is not virtual, so subclasses cannot change the line style, and the
            // value is always the one from the wrapped config.
            get { return this.baseConfig.ChartLineStyle; } 
        }
    }
}
