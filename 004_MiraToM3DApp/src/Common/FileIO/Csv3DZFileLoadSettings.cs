/*
 * Holds the XY calibration used for Z-only CSV files, which starts at 1.0. It is copied to and
 * from SettingsWrapper's numeric LoadCsvFileXYCalibration with no parsing or fallback.
 */
namespace MiraTo.M3DApp.Common.FileIO
{
    using System;

    using MiraTo.M3DApp.M3DProperties;

    public class Csv3DZFileLoadSettings : ICloneable
    {
        /// <summary>
        /// 1.0 stays in place until Reload or Copy replaces it.
        /// </summary>
        private double xyCalibration = 1.0;

        public Csv3DZFileLoadSettings()
        {
        }

        public double XYCalibration
        {
            get { return this.xyCalibration; }
            set { this.xyCalibration = value; }
        }

        public void Reload(SettingsWrapper _setting)
        {
            this.XYCalibration = _setting.LoadCsvFileXYCalibration;
        }

        public void Save(SettingsWrapper _setting)
        {
            _setting.LoadCsvFileXYCalibration = this.XYCalibration;
        }

        public object Clone()
        {
            var ret = new Csv3DZFileLoadSettings();
            ret.Copy(this);
            return ret;
        }

        public void Copy(Csv3DZFileLoadSettings src)
        {
            this.XYCalibration = src.XYCalibration;
        }
    }
}
