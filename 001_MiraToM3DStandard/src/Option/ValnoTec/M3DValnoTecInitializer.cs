/*
 * Sets up the abrasion loss option and keeps its settings in one XML file under the application
 * data folder. The constructor builds the extended profile settings from two values in
 * M3DSettingsIni, then loads both settings objects from the file's Settings root. Initialize
 * handles the Shift reset, creates the data folder and registers two DPR restorers.
 * CreateM3DFactory passes both settings objects to the option factory, and Uninitialize writes
 * them to a fresh file, which relies on Initialize having created the folder.
 */
using System.IO;
using System.Windows.Forms;
using System.Xml;

using MiraTo.D3Measurement;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Profile.Extend;
using MiraTo.M3DApp.Profile.Extend.AbrasionLoss;
using MiraTo.M3DApp.Profile.Extend.ValnoTec;
using MiraTo.M3DApp.Profile.Extend.Persister;
using MiraTo.M3DApp.Special;
using MiraTo.M3DStandard.ProductInfo;

namespace MiraTo.M3DStandard.Option.ValnoTec
{
    internal sealed class M3DValnoTecInitializer : M3DOptionInitializer
    {
        /// <summary>
        /// Name of the root element that both settings classes read from and write into, so their
        /// child element names must not clash.
        /// </summary>
        private const string ElementRoot = "Settings";
        private readonly string dataFolder;
        private readonly string settingFile;

        private ValnoTecApplicationSettings appSettings;
        private ExtendValnoTecSettings extendProfileSettings;

        public M3DValnoTecInitializer(IM3DInitializer _baseInitialiser)
            : base(_baseInitialiser)
        {
            this.dataFolder = Path.Combine(M3DStandard.ProductInfo.ApplicationDataFolder.Path, "ExtendAbrasionLoss");
            this.settingFile = Path.Combine(this.dataFolder, @"settings.xml");

            string extendVsiWidthValueText = M3DSettingsIni.AbrasionLossVsiDefaultWidth;
            string extendVsiWidthUnitText = M3DSettingsIni.AbrasionLossVsiDefaultWidthUnit;
            double extendVsiWidthValue;
            CalibrationUnit extendVsiWidthUnit;
            // The width and the unit must both parse and the width must be above zero; a width
            // text of 0, or a unit that TryParseUnit rejects, leads to the default constructor
            // below.
            if (double.TryParse(extendVsiWidthValueText, out extendVsiWidthValue)
                && extendVsiWidthValue > 0.0
                && Calibration.TryParseUnit(extendVsiWidthUnitText, out extendVsiWidthUnit))
            {
                this.extendProfileSettings = new ExtendValnoTecSettings(extendVsiWidthValue, extendVsiWidthUnit);
            }
            // The field is still null here exactly when the condition above failed.
            if (this.extendProfileSettings == null)
            {
                this.extendProfileSettings = new ExtendValnoTecSettings();
            }
            this.appSettings = new ValnoTecApplicationSettings();
            // A settings file that is missing, malformed or has no root element leaves the
            // defaults in place. Load errors are swallowed so startup always goes on. Holding
            // Shift at startup resets the settings, so the file is not loaded then.
            if (File.Exists(settingFile) && (Control.ModifierKeys & Keys.Shift) == 0)
            {
                try
                {
                    XmlDocument loadDocument = new XmlDocument();
                    loadDocument.Load(settingFile);
                    var rootElement = loadDocument.SelectSingleNode(M3DValnoTecInitializer.ElementRoot) as XmlElement;
                    if (rootElement != null)
                    {
                        // Both objects read from the same root, and Load on the extended settings
                        // is called after its ini-based construction above.
                        this.appSettings.Load(rootElement);
                        this.extendProfileSettings.Load(rootElement);
                    }
                }
                catch
                {
                }
            }
        }

        public override bool IsOptionEnable
        {
            get
            {
                return M3DStandard.ProductInfo.StandardProductInfo.HasOption(M3DStandard.ProductInfo.StandardOptionNumber.ValnoTec);
            }
        }

        public override void Initialize(IM3DConfig m3dConfig, IM3DFactory factory)
        {
            // Holding Shift at startup deletes the saved settings. The constructor did not load
            // them, so the defaults are the values saved back at shutdown.
            if ((Control.ModifierKeys & Keys.Shift) != 0)
            {
                if (File.Exists(this.settingFile))
                {
                    try
                    {
                        File.Delete(this.settingFile);
                    }
                    catch
                    {
                    }
                }
            }
            if (!Directory.Exists(this.dataFolder))
            {
                Directory.CreateDirectory(this.dataFolder);
            }

            base.Initialize(m3dConfig, factory);
            // Registers the restorers for the valve and VSI abrasion loss results with
            // DprFilePersister.
            DprFilePersister.AddRestorer(ExtendValveAbrasionLoss.DprRestorer);
            DprFilePersister.AddRestorer(ExtendVsiAbrasionLoss.DprRestorer);
        }

        public override IM3DFactory CreateM3DFactory()
        {
            return new M3DValnoTecOptionFactory(base.CreateM3DFactory(), this.appSettings,this.extendProfileSettings);
        }

        public override IProfileConfig CreateProfileConfig()
        {
            return new M3DValnoTecOptionProfileConfig(base.CreateProfileConfig());
        }

        public override void Uninitialize()
        {
            base.Uninitialize();

            // The file is rebuilt from scratch on each shutdown, so any element in the old file
            // that neither settings class writes is dropped.
            var emptyDocument = new XmlDocument();
            // Writes the XML declaration with version 1.0 and UTF-8 encoding ahead of the root
            // element.
            var processingInstructions = emptyDocument.CreateProcessingInstruction("xml", @"version=""1.0"" encoding=""UTF-8""");
            emptyDocument.AppendChild(processingInstructions);
            var root = emptyDocument.CreateElement(ElementRoot);
            emptyDocument.AppendChild(root);

            this.appSettings.Save(root);
            this.extendProfileSettings.Save(root);

            // XmlDocument.Save throws if the data folder is missing, which Initialize prevents.
            emptyDocument.Save(this.settingFile);
        }
    }
}
