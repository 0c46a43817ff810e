/*
 * Keeps the step-measurement options in memory and moves them to and from an INI file through
 * IniFilePersister. The options are the averaging line count and pitch, the positive and negative
 * tolerance magnitudes, and the unit those tolerances are given in. Load and Save use the same
 * section and key names. A NaN tolerance means that no tolerance is set, and the property setters
 * accept any value without checks.
 */
using System;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.DataPersister;
using MiraTo.M3DApp.Win32API;

namespace MiraTo.M3DApp.Profile.Extend.SyteVex
{
    /// <summary>
    /// 段差計測の設定値をiniファイルへ保存するためのインスタンスを提供します。
    /// </summary>
    public class ExtendSyteVexSettings
    {
        /// <summary>
        /// プロパティAverageBasisProfileLineCountの値です。
        /// </summary>
        private int averageBasisProfileLineCount = 1;

        /// <summary>
        /// プロパティAverageBasisProfilePitchの値です。
        /// </summary>
        private int averageBasisProfilePitch = 1;

        /// <summary>
        /// 測定値の公差計算を行う場合の表面側の公差の絶対値。NaNの場合は公差計算を行わない。
        /// </summary>
        private double effectivePositiveValue = double.NaN;

        /// <summary>
        /// 測定値の公差計算を行う場合の裏面側の公差の絶対値。NaNの場合は公差計算を行わない。
        /// </summary>
        private double effectiveNegativeValue = double.NaN;

        /// <summary>
        /// 測定値の公差計算を行う場合の高低差の有効値単位。
        /// </summary>
        private CalibrationUnit effectiveConcaveConvexValueUnit = CalibrationUnit.MilliMeter;

        /// <summary>
        /// クラスExtendSyteVexSettingsの新しいインスタンスを初期化します。
        /// </summary>
        public ExtendSyteVexSettings()
        {
        }

        /// <summary>
        /// 平均測定による段差計測を行う時のライン数の指定値を取得または設定する。
        /// </summary>
        public int AverageBasisProfileLineCount
        {
            get
            {
                return this.averageBasisProfileLineCount;
            }

            set
            {
                // No range check is made here; zero or negative counts are stored as given.
                this.averageBasisProfileLineCount = value;
            }
        }

        /// <summary>
        /// 平均測定による段差計測を行う時のライン数の間隔値を取得または設定する。
        /// </summary>
        public int AverageBasisProfilePitch
        {
            get
            {
                return this.averageBasisProfilePitch;
            }

            set
            {
                // Stored as given, like the line count.
                this.averageBasisProfilePitch = value;
            }
        }

        /// <summary>
        /// プロパティEffectivePositiveValueの値を取得または設定します。
        /// </summary>
        public double EffectivePositiveValue
        {
            get { return this.effectivePositiveValue; }
            // NaN means the tolerance is not set; ExtendSyteVexTool treats it as 0 when it filters
            // depths.
            set { this.effectivePositiveValue = value; }
        }

        /// <summary>
        /// プロパティEffectiveNegativeValueの値を取得または設定します。
        /// </summary>
        public double EffectiveNegativeValue
        {
            get { return this.effectiveNegativeValue; }
            // Stored as a magnitude; ExtendSyteVexTool negates it to get the lower limit, so 0.3
            // becomes -0.3.
            set { this.effectiveNegativeValue = value; }
        }

        /// <summary>
        /// プロパティEffectiveConcaveConvexValueUnitの値を取得または設定します。
        /// </summary>
        public CalibrationUnit EffectiveConcaveConvexValueUnit
        {
            get { return this.effectiveConcaveConvexValueUnit; }
            // The unit for both tolerance values; they are converted from it into the depth data's
            // unit before any comparison.
            set { this.effectiveConcaveConvexValueUnit = value; }
        }

        /// <summary>
        /// 指定したファイルから設定値を読み込みます。
        /// </summary>
        /// <param name="file">ファイルパス。</param>
        public void Load(string file)
        {
            // Each Load creates a new persister for the given path. Line count and pitch pass 1 as
            // the default argument, matching the field initializers.
            IniFilePersister iniFile = new IniFilePersister(file);

            // 平均測定による段差計測のライン数の指定情報を取得する。
            this.AverageBasisProfileLineCount = iniFile.ReadValue("AverageMeas", "LineCount", 1);
            this.AverageBasisProfilePitch = iniFile.ReadValue("AverageMeas", "Pitch", 1);

            double value;
            // Any text that double.TryParse rejects, including the empty string that Save writes
            // for NaN, resets the tolerance to NaN rather than keeping the previous value.
            if (double.TryParse(iniFile.ReadValue("Meas", "EffectivePositiveValue", ""), out value))
            {
                this.EffectivePositiveValue = value;
            }
            else
            {
                this.EffectivePositiveValue = double.NaN;
            }
            double value2;
            if (double.TryParse(iniFile.ReadValue("Meas", "EffectiveNegativeValue", ""), out value2))
            {
                this.EffectiveNegativeValue = value2;
            }
            else
            {
                this.EffectiveNegativeValue = double.NaN;
            }

            // An empty unit name falls back to millimetres, the same as the field default.
            string unitName = iniFile.ReadValue("Meas", "EffectiveConcaveConvexValueUnit", "");
            if (string.IsNullOrEmpty(unitName))
            {
                this.EffectiveConcaveConvexValueUnit = CalibrationUnit.MilliMeter;
            }
            else
            {
                // The stored text must be a CalibrationUnit member name, as Enum.GetName writes in
                // Save. An unknown name makes Enum.Parse throw after the other four values have
                // already been assigned.
                CalibrationUnit unit = (CalibrationUnit)Enum.Parse(typeof(CalibrationUnit), unitName);
                this.EffectiveConcaveConvexValueUnit = unit;
            }
        }

        /// <summary>
        /// 指定したファイルに設定値を保存します。
        /// </summary>
        /// <param name="file">ファイルパス。</param>
        public void Save(string file)
        {
            // Count and pitch are written as integers; the tolerances are written as text from
            // DataParser.ParseString.
            IniFilePersister iniFile = new IniFilePersister(file);

            // 平均測定による段差計測が行われる時のライン数と感覚の情報を書き込む。
            iniFile.WriteValue("AverageMeas", "LineCount", this.AverageBasisProfileLineCount);
            iniFile.WriteValue("AverageMeas", "Pitch", this.AverageBasisProfilePitch);
            // A NaN tolerance is written as an empty value, which is read back as NaN at the
            // next Load.
            if (!double.IsNaN(this.EffectivePositiveValue))
            {
                iniFile.WriteValue("Meas", "EffectivePositiveValue", DataParser.ParseString(this.EffectivePositiveValue));
            }
            else
            {
                iniFile.WriteValue("Meas", "EffectivePositiveValue", "");
            }
            if (!double.IsNaN(this.EffectiveNegativeValue))
            {
                iniFile.WriteValue("Meas", "EffectiveNegativeValue", DataParser.ParseString(this.EffectiveNegativeValue));
            }
            else
            {
                iniFile.WriteValue("Meas", "EffectiveNegativeValue", "");
            }
            // The unit is written by member name so that Load can read it back with Enum.Parse.
            string unit = Enum.GetName(typeof(CalibrationUnit), this.EffectiveConcaveConvexValueUnit);
            iniFile.WriteValue("Meas", "EffectiveConcaveConvexValueUnit", unit);
        }
    }
}
