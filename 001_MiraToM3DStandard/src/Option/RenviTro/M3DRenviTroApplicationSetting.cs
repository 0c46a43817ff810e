
namespace MiraTo.M3DStandard.Option.RenviTro
{
    /// <summary>
    /// オプション用アプリケーション設定。
    /// </summary>
    internal class M3DRenviTroApplicationSetting : M3DOptionApplicationSettingDecorator
    {
        /// <summary>
        /// 生成。
        /// </summary>
        /// <param name="_baseSetting">元のアプリケーション設定。</param>
        public M3DRenviTroApplicationSetting(M3DOptionApplicationSettingDecorator _baseSetting)
            : base(_baseSetting)
        {
        }
    }
}
