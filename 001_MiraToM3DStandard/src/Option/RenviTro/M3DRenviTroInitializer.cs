/*
 * Initializer for the RenviTro option, enabled by its option number. Initialize registers the
 * serration restorer with DprFilePersister after the base initialization. The factory and profile
 * configuration from the base initializer are wrapped in RenviTro decorators, which add serration
 * charts, tools, result columns and the serration profile mode.
 */
using MiraTo.M3DApp;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Profile.Extend;
using MiraTo.M3DApp.Profile.Extend.Persister;
using MiraTo.M3DApp.Profile.Extend.Serration;
using MiraTo.M3DApp.Special;
using MiraTo.M3DStandard.ProductInfo;

namespace MiraTo.M3DStandard.Option.RenviTro
{
    /// <summary>
    /// オプション用初期化クラス
    /// </summary>
    internal sealed class M3DRenviTroInitializer : M3DOptionInitializer
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_baseInitializer">元初期化クラス</param>
        public M3DRenviTroInitializer(IM3DInitializer _baseInitializer) 
            : base(_baseInitializer)
        {
        }

        /// <summary>
        /// オプションが有効かどうか
        /// </summary>
        /// <returns>オプションが有効かどうか</returns>
        public override bool IsOptionEnable
        {
            get
            {
                return StandardProductInfo.HasOption(StandardOptionNumber.RenviTro);
            }
        }

        public override void Initialize(IM3DConfig m3dConfig, IM3DFactory factory)
        {
            base.Initialize(m3dConfig, factory);

            // AddRestorer is called on the DprFilePersister type rather than on an instance, so
            // the registration is not tied to any one document; it happens after base.Initialize
            // has completed.
            DprFilePersister.AddRestorer(ExtendSerration.DprRestorer);
        }

        /// <summary>
        /// オプション拡張機能向けのIM3DFactory
        /// </summary>
        /// <returns>オプション拡張機能向けのIM3DFactory</returns>
        public override IM3DFactory CreateM3DFactory()
        {
            // The base factory is built first and then wrapped, so the serration additions apply
            // to what it produces.
            return new M3DRenviTroOptionFactory(base.CreateM3DFactory());
        }

        /// <summary>
        /// IProfileConfig生成
        /// </summary>
        /// <returns>生成したIProfileConfig</returns>
        public override IProfileConfig CreateProfileConfig()
        {
            // The profile configuration is wrapped in the same way; the decorator appends the
            // serration mode.
            return new M3DRenviTroOptionProfileConfig(base.CreateProfileConfig());
        }
    }
}
