/*
 * Sets up the circularity and sphericity option by wrapping the base initializer: Initialize
 * registers two DPR restorers after the base initialization, and the factory and profile config
 * are the option's wrappers around the base ones. The option keeps no settings of its own, so the
 * base Uninitialize is not overridden.
 */
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common.MeasurementResultListColumn;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Profile.Extend.VelteTro;
using MiraTo.M3DApp.Profile.Extend.Persister;
using MiraTo.M3DApp.Special;
using MiraTo.M3DStandard.ProductInfo;

namespace MiraTo.M3DStandard.Option.VelteTro
{
    internal sealed class M3DVelteTroInitializer : M3DOptionInitializer
    {
        public M3DVelteTroInitializer(IM3DInitializer _baseInitializer)
            : base(_baseInitializer)
        {
        }

        public override bool IsOptionEnable
        {
            get
            {
                return M3DStandard.ProductInfo.StandardProductInfo.HasOption(StandardOptionNumber.VelteTro);
            }
        }

        public override void Initialize(IM3DConfig m3dConfig, IM3DFactory factory)
        {
            base.Initialize(m3dConfig, factory);

            // Registers the restorers for the option's circularity and sphericity results with
            // DprFilePersister.
            DprFilePersister.AddRestorer(ExtendVelteTroCirculality.DprRestorer);
            DprFilePersister.AddRestorer(ExtendVelteTroSphericity.DprRestorer);
        }

        public override IM3DFactory CreateM3DFactory()
        {
            return new M3DVelteTroOptionFactory(base.CreateM3DFactory());
        }

        public override IProfileConfig CreateProfileConfig()
        {
            return new M3DVelteTroOptionProfileConfig(base.CreateProfileConfig());
        }
    }
}
