/*
 * Keeps the saved pitch and empty-point handling for XYZ-style CSV loading and stores them in
 * SettingsWrapper as text. The pitch is one number, where NaN means no fixed pitch. The
 * empty-point choice is saved as the method name, followed by a comma and the value only for
 * ManualValue.
 */
namespace MiraTo.M3DApp.Common.FileIO
{
    using System;

    using MiraTo.M3DUI.FileIO;
    using MiraTo.M3DApp.M3DProperties;

    public class Csv3DXyzFileLoadSettings : ICloneable
    {
        /// <summary>
        /// NaN marks that no manual pitch is stored, and the CSV factory then opens its dialog in
        /// Auto pitch mode.
        /// </summary>
        private double picth = Double.NaN;
        private CsvFileEmptyValueMethod emptyValueMethod;
        private double emptyManualValue = Double.NaN;

        public Csv3DXyzFileLoadSettings()
        {
        }

        public double Picth
        {
            get { return this.picth; }
            set { this.picth = value; }
        }

        public CsvFileEmptyValueMethod EmptyValueMethod
        {
            get { return this.emptyValueMethod; }
            set { this.emptyValueMethod = value; }
        }

        public double EmptyManualValue
        {
            get { return this.emptyManualValue; }
            set { this.emptyManualValue = value; }
        }

        public void Reload(SettingsWrapper _setting)
        {
            // Any text that TryParse rejects becomes NaN, so an unreadable pitch falls back to
            // Auto mode instead of failing.
            if(!double.TryParse(_setting.LoadCsvFilePicth, out var picth))
            {
                picth = double.NaN;
            }
            this.Picth = picth;

            try
            {
                // For example, "ManualValue,0.5" gives ManualValue and 0.5, while "LowestValue"
                // gives that method and NaN. An unknown name, or a ManualValue entry with no
                // second field, throws and lands in the catch, which resets to Interpolated and
                // NaN.
                var tmp = _setting.LoadCsvFileEmptyValue.Split(',');
                this.EmptyValueMethod = (CsvFileEmptyValueMethod)Enum.Parse(typeof(CsvFileEmptyValueMethod), tmp[0]);
                if (EmptyValueMethod == CsvFileEmptyValueMethod.ManualValue)
                {
                    this.EmptyManualValue = double.Parse(tmp[1]);
                }
                else
                {
                    this.EmptyManualValue = double.NaN;
                }
            }
            catch
            {
                this.EmptyValueMethod = CsvFileEmptyValueMethod.Interpolated;
                this.EmptyManualValue = double.NaN;
            }
        }

        public void Save(SettingsWrapper _setting)
        {
            // NaN is written as empty text, not as its ToString form; Reload's TryParse turns any
            // unparseable text back into NaN.
            _setting.LoadCsvFilePicth = double.IsNaN(this.Picth) ? "" : this.Picth.ToString();
            if (EmptyValueMethod == CsvFileEmptyValueMethod.ManualValue)
            {
                _setting.LoadCsvFileEmptyValue = string.Format("{0},{1}", this.EmptyValueMethod.ToString(), this.EmptyManualValue.ToString());
            }
            else
            {
                // The manual value is dropped for the other methods, matching Reload, which sets
                // it to NaN for them.
                _setting.LoadCsvFileEmptyValue = this.EmptyValueMethod.ToString();
            }
        }

        public object Clone()
        {
            var ret = new Csv3DXyzFileLoadSettings();
            ret.Copy(this);
            return ret;
        }

        public void Copy(Csv3DXyzFileLoadSettings src)
        {
            this.Picth = src.Picth;
            this.EmptyValueMethod = src.EmptyValueMethod;
            this.EmptyManualValue = src.EmptyManualValue;
        }
    }
}
