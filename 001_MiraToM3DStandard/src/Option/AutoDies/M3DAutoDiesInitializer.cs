/*
 * Initializer for the AutoDies option, enabled by its option number. It takes the factory and
 * profile configuration built by the base initializer and wraps each in an AutoDies decorator.
 * Profile charts, extend-profile tool sets and the extend-profile mode list then gain the AutoDies
 * additions.
 */
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Special;
using MiraTo.M3DStandard.ProductInfo;

namespace MiraTo.M3DStandard.Option.AutoDies
{
    /// <summary>
    /// 自動金型解析向けの初期化クラス。
    /// </summary>
    internal sealed class M3DAutoDiesInitializer : M3DOptionInitializer
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_baseInitializer">元初期化クラス</param>
        public M3DAutoDiesInitializer(IM3DInitializer _baseInitializer) 
            : base(_baseInitializer)
        {
        }

        /// <summary>
        /// オプションが有効がどうか
        /// </summary>
        /// <returns>オプションが有効かどうか</returns>
        public override bool IsOptionEnable
        {
            get
            {
                return StandardProductInfo.HasOption(StandardOptionNumber.AutoDies);
            }
        }

        /// <summary>
        /// オプション拡張機能向けのIM3DFactory
        /// </summary>
        /// <returns>オプション拡張機能向けのIM3DFactory</returns>
        public override IM3DFactory CreateM3DFactory()
        {
            // The base factory is built first and then wrapped, so AutoDies setup is applied on
            // top of whatever the wrapped factory produces.
            return new M3DAutoDiesOptionFactory(base.CreateM3DFactory());
        }

        /// <summary>
        /// IProfileConfig生成
        /// </summary>
        /// <returns>生成したIProfileConfig</returns>
        public override IProfileConfig CreateProfileConfig()
        {
            // The profile configuration is wrapped in the same way; the decorator appends the
            // AutoDies type to the base mode list.
            return new M3DAutoDiesOptionProfileConfig(base.CreateProfileConfig());
        }
    }
}
