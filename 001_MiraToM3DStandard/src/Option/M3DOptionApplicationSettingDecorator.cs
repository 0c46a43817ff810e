/*
 * Base of a decorator chain for application settings: each link holds the next link and, unless
 * overridden, answers MeasurementResultCsv from it, so the chain ends in null when there is no
 * base.
 */
using MiraTo.M3DApp.Common;

namespace MiraTo.M3DStandard.Option
{
    abstract class M3DOptionApplicationSettingDecorator
    {
        private M3DOptionApplicationSettingDecorator baseSetting;

        protected M3DOptionApplicationSettingDecorator(M3DOptionApplicationSettingDecorator _baseSetting)
        {
            this.baseSetting = _baseSetting;
        }

        public virtual MeasurementResultCsvSetting MeasurementResultCsv
        {
            get
            {
                return this.baseSetting == null ? null : this.baseSetting.MeasurementResultCsv;
            }
        }
    }
}
