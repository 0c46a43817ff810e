/*
 * Keeps the result CSV auto-save flag of this option in ValnoTecApplicationSettings instead of the
 * shared settings. Reload overrides the flag after the base load, and Save restores the shared
 * value after the base save.
 */
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DStandard.Option.ValnoTec
{
    internal class M3DNprMeasurementResultCsvSetting : MeasurementResultCsvSetting
    {
        private ValnoTecApplicationSettings ownSettings;

        public M3DNprMeasurementResultCsvSetting(ValnoTecApplicationSettings ownSettings)
        {
            this.ownSettings = ownSettings;
        }

        public override void Reload(SettingsWrapper setting)
        {
            base.Reload(setting);
            base.AutoSave = ownSettings.ResultCsvAutoSave;
        }

        public override void Save(SettingsWrapper setting)
        {
            // Captured before base.Save so that the shared flag ends up unchanged.
            bool currentAutoSave = setting.MeasurementResultCsvAutoSave;
            base.Save(setting);
            setting.MeasurementResultCsvAutoSave = currentAutoSave;
            ownSettings.ResultCsvAutoSave = base.AutoSave;
        }
    }
}
