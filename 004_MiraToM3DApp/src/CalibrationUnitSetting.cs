/*
 * Holds the chosen XY and Z calibration units, either of which may be unset, and moves them to and
 * from the stored settings. Reload parses each stored string first as an enum name or number and
 * then through Calibration.TryParseUnit. Save writes the enum name back, or an empty string for an
 * unset unit, so a saved setting reloads with the same values. Clone and Copy duplicate both
 * fields.
 */
using System;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp
{
    public class CalibrationUnitSetting : ICloneable
    {
        /// <summary>
        /// Null means no unit has been chosen for that axis.
        /// </summary>
        private CalibrationUnit? xyUnit;
        private CalibrationUnit? zUnit;

        /// <summary>
        /// XYの単位
        /// </summary>
        public CalibrationUnit? XYUnit
        {
            get { return xyUnit; }
            set { xyUnit = value; }
        }

        /// <summary>
        /// Zの単位
        /// </summary>
        public CalibrationUnit? ZUnit
        {
            get { return zUnit; }
            set { zUnit = value; }
        }

        /// <summary>
        /// 複製
        /// </summary>
        /// <returns>複製された新しい CalibrationUnitSetting インスタンス</returns>
        public virtual object Clone()
        {
            var res = new CalibrationUnitSetting();
            res.Copy(this);
            return res;
        }

        /// <summary>
        /// 設定情報の複製
        /// </summary>
        /// <param name="src">設定元 CalibrationUnitSetting インスタンス</param>
        public virtual void Copy(CalibrationUnitSetting src)
        {
            XYUnit = src.XYUnit;
            ZUnit = src.ZUnit;
        }

        public virtual void Reload(SettingsWrapper setting)
        {
            // Clearing both values first means that a missing, empty or unparsable stored value
            // leaves the axis unset rather than keeping an earlier value.
            xyUnit = null;
            zUnit = null;

            if (!string.IsNullOrEmpty(setting.XYUnit))
            {
                // 以前は同じ単位名の別名設定(ミクロン、ナノ、ミリ等)をInt値でそのまま保存していたが、単位名のString値で保持するように変更した。
                // xyUnit を CalibrationUnit.μm、 CalibrationUnit.nm、CalibrationUnit.mm 等のうち、意図した値に修正する。
                try
                {
                    // Enum.Parse accepts a member name or a numeric string and throws for anything
                    // else, which sends control to the fallback below.
                    xyUnit = (CalibrationUnit)Enum.Parse(typeof(CalibrationUnit), setting.XYUnit);
                }
                catch
                {
                    // 旧書式のInt値によるパースに失敗した時は、単位を表す文字列による書式として対処してみる
                    CalibrationUnit unit;
                    if (Calibration.TryParseUnit(setting.XYUnit, out unit))
                        xyUnit = unit;
                }
            }

            if (!string.IsNullOrEmpty(setting.ZUnit))
            {
                // 以前は同じ単位名の別名設定(ミクロン、ナノ、ミリ等)をInt値でそのまま保存していたが、単位名のString値で保持するように変更した。
                // zUnit を CalibrationUnit.μm、 CalibrationUnit.nm、CalibrationUnit.mm 等のうち、意図した値に修正する。
                try
                {
                    zUnit = (CalibrationUnit)Enum.Parse(typeof(CalibrationUnit), setting.ZUnit);
                }
                catch
                {
                    // 旧書式のInt値によるパースに失敗した時は、単位を表す文字列による書式として対処してみる
                    CalibrationUnit unit;
                    // If this parse also fails, zUnit stays null.
                    if (Calibration.TryParseUnit(setting.ZUnit, out unit))
                        zUnit = unit;
                }
            }
        }

        public virtual void Save(SettingsWrapper setting)
        {
            // ToString writes the member name, e.g. "mm", which Enum.Parse reads back directly on
            // the next Reload.
            setting.XYUnit = xyUnit.HasValue ? xyUnit.Value.ToString() : "";
            setting.ZUnit = zUnit.HasValue ? zUnit.Value.ToString() : "";
        }
    }
}
