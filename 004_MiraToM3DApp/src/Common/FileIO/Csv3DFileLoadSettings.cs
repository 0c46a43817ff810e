/*
 * Holds the CSV loading options as two sub-settings objects plus optional XY and Z units, and
 * moves them to and from SettingsWrapper. Reload and Save first delegate to both sub-settings and
 * then handle the units. Copy and Clone fill this instance's own sub-objects with the source's
 * values and do not share the source's references.
 */
namespace MiraTo.M3DApp.Common.FileIO
{
    using System;

    using MiraTo.D3Measurement;
    using MiraTo.M3DApp.M3DProperties;

    public class Csv3DFileLoadSettings : ICloneable
    {
        private Csv3DZFileLoadSettings zFileSetting = new Csv3DZFileLoadSettings();
        private Csv3DXyzFileLoadSettings xyzFileSetting = new Csv3DXyzFileLoadSettings();
        /// <summary>
        /// Null means no unit is remembered. The CSV factory then falls back to the application
        /// unit, and after that to its static default.
        /// </summary>
        private CalibrationUnit? xyUnit;
        private CalibrationUnit? zUnit;

        public Csv3DFileLoadSettings()
        {
        }

        /// <summary>
        /// Z軸方向に段差がなく、等間隔で計測されたCSVファイルの読み込みの設定値を持ちます。
        /// </summary>
        public Csv3DZFileLoadSettings ZFileLoadSetting
        {
            get { return this.zFileSetting; }
        }

        public Csv3DXyzFileLoadSettings XyzFileLoadSetting
        {
            get { return this.xyzFileSetting; }
        }

        public CalibrationUnit? XYUnit
        {
            get { return this.xyUnit; }
            set { this.xyUnit = value; }
        }

        public CalibrationUnit? ZUnit
        {
            get { return this.zUnit; }
            set { this.zUnit = value; }
        }

        public void Reload(SettingsWrapper _setting)
        {
            this.zFileSetting.Reload(_setting);
            this.xyzFileSetting.Reload(_setting);

            // A unit string that TryParseUnit rejects sets the unit to null; the previous value is
            // not kept.
            if(Calibration.TryParseUnit(_setting.LoadCsvFileXYUnit, out var xyunit))
            {
                this.XYUnit = xyunit;
            }
            else
            {
                this.XYUnit = null;
            }
            if(Calibration.TryParseUnit(_setting.LoadCsvFileZUnit, out var zunit))
            {
                this.ZUnit = zunit;
            }
            else
            {
                this.ZUnit = null;
            }
        }

        public void Save(SettingsWrapper _setting)
        {
            this.zFileSetting.Save(_setting);
            this.xyzFileSetting.Save(_setting);

            // An unset nullable unit is written as its ToString result, and Reload turns any text
            // it cannot parse back into null.
            _setting.LoadCsvFileXYUnit = this.XYUnit.ToString();
            _setting.LoadCsvFileZUnit = this.ZUnit.ToString();
        }

        public object Clone()
        {
            var ret = new Csv3DFileLoadSettings();
            ret.Copy(this);
            return ret;
        }

        public void Copy(Csv3DFileLoadSettings src)
        {
            // The sub-objects are only overwritten field by field, so objects already handed out
            // through ZFileLoadSetting and XyzFileLoadSetting see the copied values.
            this.zFileSetting.Copy(src.zFileSetting);
            this.xyzFileSetting.Copy(src.xyzFileSetting);
            this.XYUnit = src.XYUnit;
            this.ZUnit = src.ZUnit;
        }
    }
}
