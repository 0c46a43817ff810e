/*
 * Sets up the extended depth option. The constructor fixes a data folder under the application
 * data path, a settings.ini file in it and a BasisProfiles subfolder, and loads the settings if
 * that file exists. Initialize creates both folders, CreateM3DFactory hands the one settings
 * object and the BasisProfiles path to the option factory, and Uninitialize writes that object
 * back. Initialize therefore has to run before Uninitialize, so that the folder for the save
 * exists.
 */
using System.IO;

using MiraTo.M3DApp;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Profile.Extend.SyteVex;
using MiraTo.M3DApp.Special;
using MiraTo.M3DStandard.ProductInfo;

namespace MiraTo.M3DStandard.Option.SyteVex
{
    internal sealed class M3DSyteVexInitializer : M3DOptionInitializer
    {
        private ExtendSyteVexSettings ownSettings;
        private readonly string ownSettingFile;

        private readonly string applicationDataFolder;
        private readonly string comparisonBaseSectionDataFolder;

        public M3DSyteVexInitializer(IM3DInitializer _baseInitializer)
            : base(_baseInitializer)
        {
            this.applicationDataFolder = Path.Combine(M3DStandard.ProductInfo.ApplicationDataFolder.Path, "ExtendProfileDepth");
            this.ownSettingFile = Path.Combine(this.applicationDataFolder, "settings.ini");
            this.comparisonBaseSectionDataFolder = Path.Combine(applicationDataFolder, "BasisProfiles");

            this.ownSettings = new ExtendSyteVexSettings();

            // With no file, the defaults of a new ExtendSyteVexSettings stay in use until the
            // first save creates the file.
            if (File.Exists(this.ownSettingFile))
            {
                this.ownSettings.Load(this.ownSettingFile);
            }
        }

        public override bool IsOptionEnable
        {
            get
            {
                return M3DStandard.ProductInfo.StandardProductInfo.HasOption(StandardOptionNumber.SyteVex);
            }
        }

        public override void Initialize(IM3DConfig m3dConfig, IM3DFactory factory)
        {
            base.Initialize(m3dConfig, factory);

            if (!Directory.Exists(this.applicationDataFolder))
            {
                Directory.CreateDirectory(this.applicationDataFolder);
            }
            if (!Directory.Exists(this.comparisonBaseSectionDataFolder))
            {
                Directory.CreateDirectory(this.comparisonBaseSectionDataFolder);
            }
        }

        public override IM3DFactory CreateM3DFactory()
        {
            // The factory receives the same ownSettings object that Uninitialize later saves.
            return new M3DSyteVexOptionFactory(base.CreateM3DFactory(), this.ownSettings, comparisonBaseSectionDataFolder);
        }

        public override IProfileConfig CreateProfileConfig()
        {
            return new M3DSyteVexOptionProfileConfig(base.CreateProfileConfig());
        }

        public override void Uninitialize()
        {
            base.Uninitialize();
            this.ownSettings.Save(this.ownSettingFile);
        }
    }
}
