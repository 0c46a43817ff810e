using System;
using MiraTo.D3Viewer.Core;

namespace MiraTo.D3Measurement
{
	/// <summary>
	/// キャリブレーション情報.
	/// A raw value v (pixel index or raw height) is calibrated as Slope * v + Intercept, in Unit.
	/// </summary>
	public class Calibration
	{
		/// <summary>Length of one unit in nm, indexed by the unit's value (Pixel has none).</summary>
		private static readonly double[] NanometerPerUnit = { double.NaN, 1.0, 25.4, 1.0e3, 2.54e4, 1.0e6, 1.0e7, 2.54e7 };

		/// <summary>Default display strings, indexed by the unit's value.</summary>
		private static readonly string[] DefaultUnitStrings = { "pixel", "nm", "μinch", "μm", "mil", "mm", "cm", "inch" };

		/// <summary>
		/// 傾き 1、単位 pixel のキャリブレーション
		/// </summary>
		public Calibration() : this(1.0, CalibrationUnit.Pixel)
		{
		}

		public Calibration(double slope, CalibrationUnit unit) : this(slope, 0.0, unit)
		{
		}

		public Calibration(double slope, double intercept, CalibrationUnit unit)
		{
			Slope = slope;
			Intercept = intercept;
			Unit = unit;
		}

		/// <summary>
		/// 基準高さ付きのキャリブレーション: the raw height baseHeight calibrates to 0, so the
		/// intercept is -slope * baseHeight (a base height of 0 gives intercept 0).
		/// </summary>
		public Calibration(double slope, CalibrationUnit unit, int baseHeight) : this(slope, -slope * baseHeight, unit)
		{
		}

		public Calibration(double slope, D3ViewerCalibrationUnit unit) : this(slope, ParseFromD3ViewerCalibUnit(unit))
		{
		}

		public Calibration(double slope, double intercept, D3ViewerCalibrationUnit unit) : this(slope, intercept, ParseFromD3ViewerCalibUnit(unit))
		{
		}

		/// <summary>傾き (1 生値あたりの Unit 量)</summary>
		public double Slope { get; set; }

		/// <summary>切片 (Unit)</summary>
		public double Intercept { get; set; }

		/// <summary>単位</summary>
		public CalibrationUnit Unit { get; private set; }

		/// <summary>単位表示文字列の変換 (null なら既定の文字列)</summary>
		public ICalibrationUnitDisplayString UnitDisplayString { get; set; }

		/// <summary>単位の表示文字列</summary>
		public string UnitString
		{
			get
			{
				if (UnitDisplayString != null)
				{
					return UnitDisplayString.GetDisplayString(ParseToD3ViewerCalibUnit(Unit));
				}
				return GetDefaultUnitString(Unit);
			}
		}

		/// <summary>生値をキャリブレーション値に変換する</summary>
		public double GetCalibValue(double value)
		{
			return Slope * value + Intercept;
		}

		/// <summary>キャリブレーション値を生値 (整数に丸め) に戻す</summary>
		public int CalcOriginalValue(double value)
		{
			return (int)Math.Round(CalcOriginalValueD(value), MidpointRounding.AwayFromZero);
		}

		/// <summary>キャリブレーション値を生値に戻す</summary>
		public double CalcOriginalValueD(double value)
		{
			return (value - Intercept) / Slope;
		}

		/// <summary>
		/// 単位を変換する: slope and intercept are rescaled so every value keeps its length.
		/// A change to or from Pixel keeps the numbers and only takes the new unit.
		/// </summary>
		public void Convert(CalibrationUnit unit)
		{
			Slope = Convert(Slope, Unit, unit);
			Intercept = Convert(Intercept, Unit, unit);
			Unit = unit;
		}

		public Calibration Clone()
		{
			var ret = (Calibration)MemberwiseClone();
			ret.UnitDisplayString = (ICalibrationUnitDisplayString)UnitDisplayString?.Clone();
			return ret;
		}

		/// <summary>傾き・切片・単位が同じとき true</summary>
		public override bool Equals(object obj)
		{
			var c = obj as Calibration;
			return c != null && c.Slope == Slope && c.Intercept == Intercept && c.Unit == Unit;
		}

		public override int GetHashCode()
		{
			return Slope.GetHashCode() ^ Intercept.GetHashCode() ^ Unit.GetHashCode();
		}

		#region static

		/// <summary>
		/// 値の単位を変換する (例: 1 mm → 1000 μm). Pixel and Unknown have no length, so a value
		/// to or from them is returned unchanged.
		/// </summary>
		public static double Convert(double value, CalibrationUnit from, CalibrationUnit to)
		{
			if (from == to || !HasLength(from) || !HasLength(to))
			{
				return value;
			}
			return value * NanometerPerUnit[(int)from] / NanometerPerUnit[(int)to];
		}

		/// <summary>
		/// 小さい方の単位を返す. A unit without length (Pixel) is not comparable and wins, so a
		/// pixel axis stays in pixels.
		/// </summary>
		public static CalibrationUnit GetSmallerUnit(CalibrationUnit unit1, CalibrationUnit unit2)
		{
			if (!HasLength(unit1)) return unit1;
			if (!HasLength(unit2)) return unit2;
			return NanometerPerUnit[(int)unit1] <= NanometerPerUnit[(int)unit2] ? unit1 : unit2;
		}

		/// <summary>大きい方の単位を返す (Pixel は比較できないのでそのまま)</summary>
		private static CalibrationUnit GetLargerUnit(CalibrationUnit unit1, CalibrationUnit unit2)
		{
			if (!HasLength(unit1)) return unit1;
			if (!HasLength(unit2)) return unit2;
			return NanometerPerUnit[(int)unit1] >= NanometerPerUnit[(int)unit2] ? unit1 : unit2;
		}

		/// <summary>XY と Z を共通に表示する単位 (小さい方)</summary>
		public static CalibrationUnit GetAdjustedUnit(Calibration xyCalib, Calibration zCalib)
		{
			return GetSmallerUnit(xyCalib.Unit, zCalib.Unit);
		}

		/// <summary>XY と Z を共通に表示する単位とその表示文字列 (Z の表示設定で)</summary>
		public static void GetAdjustedUnit(Calibration xyCalib, Calibration zCalib, out CalibrationUnit unit, out string unitString)
		{
			unit = GetAdjustedUnit(xyCalib, zCalib);
			unitString = new Calibration(1, unit) { UnitDisplayString = zCalib.UnitDisplayString }.UnitString;
		}

		/// <summary>二つのキャリブレーションを小さい方の単位に揃える</summary>
		public static void AdjustUnitToSmaller(Calibration calib1, Calibration calib2)
		{
			var unit = GetSmallerUnit(calib1.Unit, calib2.Unit);
			calib1.Convert(unit);
			calib2.Convert(unit);
		}

		/// <summary>二つのキャリブレーションを大きい方の単位に揃える</summary>
		public static void AdjustUnitToLarger(Calibration calib1, Calibration calib2)
		{
			var unit = GetLargerUnit(calib1.Unit, calib2.Unit);
			calib1.Convert(unit);
			calib2.Convert(unit);
		}

		/// <summary>ビューワの単位に変換する (Unknown は pixel)</summary>
		public static D3ViewerCalibrationUnit ParseToD3ViewerCalibUnit(CalibrationUnit unit)
		{
			return unit == CalibrationUnit.Unknown ? (D3ViewerCalibrationUnit)0 : (D3ViewerCalibrationUnit)(int)unit;
		}

		/// <summary>ビューワの単位から変換する</summary>
		private static CalibrationUnit ParseFromD3ViewerCalibUnit(D3ViewerCalibrationUnit unit)
		{
			return (CalibrationUnit)(int)unit;
		}

		/// <summary>
		/// 単位名 (enum 名, 例 "Micrometer") または表示文字列 (例 "μm") から単位を得る.
		/// </summary>
		public static bool TryParseUnit(string text, out CalibrationUnit unit)
		{
			unit = CalibrationUnit.Unknown;
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}
			if (Enum.TryParse(text, false, out unit) && Enum.IsDefined(typeof(CalibrationUnit), unit))
			{
				return true;
			}
			int index = Array.IndexOf(DefaultUnitStrings, text);
			if (index < 0 && text.StartsWith("u"))
			{
				index = Array.IndexOf(DefaultUnitStrings, "μ" + text.Substring(1));
			}
			unit = index < 0 ? CalibrationUnit.Unknown : (CalibrationUnit)index;
			return index >= 0;
		}

		/// <summary>単位名または表示文字列から単位を得る. 読めない文字列は ArgumentException.</summary>
		public static CalibrationUnit ParseUnit(string text)
		{
			CalibrationUnit unit;
			if (!TryParseUnit(text, out unit))
			{
				throw new ArgumentException("Unknown calibration unit: " + text, nameof(text));
			}
			return unit;
		}

		/// <summary>ビューワの単位から単位を得る</summary>
		public static CalibrationUnit ParseUnit(D3ViewerCalibrationUnit unit)
		{
			return ParseFromD3ViewerCalibUnit(unit);
		}

		private static bool HasLength(CalibrationUnit unit)
		{
			return unit > CalibrationUnit.Pixel && (int)unit < NanometerPerUnit.Length;
		}

		private static string GetDefaultUnitString(CalibrationUnit unit)
		{
			return unit == CalibrationUnit.Unknown ? "" : DefaultUnitStrings[(int)unit];
		}

		#endregion static
	}
}
