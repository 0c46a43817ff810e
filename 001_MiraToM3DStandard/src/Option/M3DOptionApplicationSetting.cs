/*
 * Builds the application setting from an option decorator chain, and replaces the measurement
 * result CSV setting only when the chain supplies one.
 */
using MiraTo.M3DApp;

namespace MiraTo.M3DStandard.Option
{
    class M3DOptionApplicationSetting : ApplicationSetting
    {
        public M3DOptionApplicationSetting(M3DOptionApplicationSettingDecorator _settingCore)
        {
            var csv = _settingCore.MeasurementResultCsv;
            if (csv != null)
            {
                this.MeasurementResultCsv = csv;
            }
        }
    }
}
