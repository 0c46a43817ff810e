/*
 * Formats measurement values and units for display with a fixed-point digit count held in one
 * static field, which SetDecimalDigits changes for every later call in the process.
 * GetMeasurementString wraps the unit in square brackets, GetPointHeightString appends it as it
 * is, and both return null for an empty measurement value.
 */
using System;
using System.Text;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
    public static class MeasurementValueStringMaker
    {
        public static void SetDecimalDigits( int _value )
        {
            // The value is shared by all callers; 2 makes every later value format with "F2".
            MeasurementValueStringMaker.decimalDigits = _value;
        }

        /// <summary>
        /// With the default of 3, 1.23456 is shown as "1.235".
        /// </summary>
        private static int decimalDigits = 3;

        /// <summary>
        /// 測定値の文字列を取得する
        /// </summary>
        /// <param name="value">測定値</param>
        /// <returns>表示文字列</returns>
        public static string GetMeasurementString(MeasurementValue value)
        {
            if (!value.IsEmpty)
            {
                return String.Format("{0}{1}", GetMeasurementValueString(value.Value), GetMeasurementUnitString(value.Unit));
            }

            return null;
        }

        /// <summary>
        /// 高さ測定値の文字列を取得する
        /// </summary>
        /// <param name="value">高さ測定値</param>
        /// <returns>表示文字列</returns>
        public static string GetPointHeightString(MeasurementValue value)
        {
            if (!value.IsEmpty)
            {
                // Unlike GetMeasurementString, the unit is appended without brackets.
                return String.Format("{0}{1}", GetMeasurementValueString(value.Value), value.Unit);
            }

            return null;
        }

        /// <summary>
        /// 測定値の文字列を取得する
        /// </summary>
        /// <param name="d">測定値</param>
        /// <returns>表示文字列</returns>
        public static string GetMeasurementValueString(double d)
        {
            string s = GetDoubleKetaString();

            return d.ToString(s);
        }

        /// <summary>
        /// 測定単位の文字列を取得する
        /// </summary>
        /// <param name="unit">測定単位</param>
        /// <returns>表示文字列</returns>
        public static string GetMeasurementUnitString(string unit)
        {
            // A null or empty unit adds nothing, so the value stands alone; otherwise "x" becomes
            // "[x]".
            if (String.IsNullOrEmpty(unit))
            {
                return "";
            }

            return String.Format("[{0}]", unit);
        }

        /// <summary>
        /// 粗さカットオフ値の単位文字列を取得する
        /// </summary>
        /// <returns>表示文字列</returns>
        public static string GetProfileRughnessCutoffUnitString()
        {
            // The unit text is read from a Calibration built with value 1 and unit P.
            return new Calibration(1, CalibrationUnit.P).UnitString; // μm固定
        }

        /// <summary>
        /// 粗さカットオフ値の文字列を取得する
        /// </summary>
        /// <returns>表示文字列</returns>
        public static string GetProfileRughnessCutoffString(double value)
        {
            // μmに単位変換する
            double tmp = Calibration.Convert(value, CalibrationUnit.A, CalibrationUnit.P);
            // 有効桁の追加を考慮して丸めを行う。
            tmp = Math.Round(tmp, 6, MidpointRounding.AwayFromZero);

            string strNum = tmp.ToString();
            string strFormat = tmp.ToString(String.Format("F{0}", PROFILE_ROUGHNESS_CUTOFF_DECIMAL_PLACES_MIN));
            // The longer of the plain text and the one-decimal text is chosen, so extra decimals
            // survive while whole numbers still show one: 250 gives "250.0" and 0.08 gives "0.08".
            return ( strNum.Length > strFormat.Length ) ? strNum : strFormat;
        }

        private static string GetDoubleKetaString()
        {
            return GetDoubleKetaString(decimalDigits);
        }

        private static string GetDoubleKetaString(int iKeta)
        {
            // Builds a standard fixed-point format string such as "F3".
            return String.Format("F{0}", iKeta.ToString());
        }

        /// <summary>
        /// 粗さカットオフ値の単位
        /// </summary>
        private const CalibrationUnit PROFILE_ROUGHNESS_CUTOFF_UNIT = CalibrationUnit.P;

        /// <summary>
        /// 粗さカットオフ値表示時の小数点以下桁数
        /// </summary>
        private const int PROFILE_ROUGHNESS_CUTOFF_DECIMAL_PLACES = 6;

        /// <summary>
        /// 粗さカットオフ値表示時の小数点以下最小桁数
        /// </summary>
        private const int PROFILE_ROUGHNESS_CUTOFF_DECIMAL_PLACES_MIN = 1;
    }
}
