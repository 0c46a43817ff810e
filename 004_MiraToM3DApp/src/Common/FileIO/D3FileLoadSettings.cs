/*
 * Holds the empty-point method and manual value for ZRP loading. It saves them in SettingsWrapper
 * as one "Method,value" text and uses the invariant culture for the number both when reading and
 * when writing.
 */
namespace MiraTo.M3DApp.Common.FileIO
{
    using System;
    using System.Globalization;

    using MiraTo.D3Viewer.Core;
    using MiraTo.M3DApp.M3DProperties;

    public class D3FileLoadSettings : ICloneable
    {
        private HeightDataEmptyValueMethod emptyValueMethod;
        /// <summary>
        /// The manual value is stored and saved even when the method is not ManualValue.
        /// </summary>
        private double emptyManualValue;

        public D3FileLoadSettings()
        {
        }

        public HeightDataEmptyValueMethod EmptyValueMethod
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
            try
            {
                // Both fields are required. For example, "ManualValue,1.5" parses fully, but a
                // missing second field, an unknown method name or an unreadable number throws. The
                // catch then resets both properties to Interpolated and 0.0, even if the method
                // had already been set.
                var tmp = _setting.LoadZrpFileEmptyValue.Split(',');
                this.EmptyValueMethod = (HeightDataEmptyValueMethod)Enum.Parse(typeof(HeightDataEmptyValueMethod), tmp[0]);
                this.EmptyManualValue = double.Parse(tmp[1], CultureInfo.InvariantCulture);
            }
            catch
            {
                this.EmptyValueMethod = HeightDataEmptyValueMethod.Interpolated;
                this.EmptyManualValue = 0.0;
            }
        }

        public void Save(SettingsWrapper _setting)
        {
            // The value is written with the invariant culture so its decimal separator never
            // adds an extra field to this comma-separated pair.
            _setting.LoadZrpFileEmptyValue = string.Format("{0},{1}", this.EmptyValueMethod.ToString(), this.EmptyManualValue.ToString(CultureInfo.InvariantCulture));
        }

        public object Clone()
        {
            var ret = new D3FileLoadSettings();
            ret.Copy(this);
            return ret;
        }

        public void Copy(D3FileLoadSettings src)
        {
            this.EmptyValueMethod = src.EmptyValueMethod;
            this.EmptyManualValue = src.EmptyManualValue;
        }
    }
}
