/*
 * Builds, once at construction, a fixed-order list that pairs each calibration unit with its
 * display text, and answers lookups in either direction. Each display string comes from converting
 * the unit to the viewer's unit type and asking the application's display-string table for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp
{
	/// <summary>
	/// 単位ソート済リスト
	/// </summary>
	public class CalibrationUnitList
	{
		/// <summary>
		/// Each entry keeps a unit and its text together, so Units and UnitStrings return the same
		/// order and index i in both refers to the same entry.
		/// </summary>
		private List<Tuple<CalibrationUnit, string>> units = new List<Tuple<CalibrationUnit, string>>();

		public CalibrationUnitList()
		{
			/// <summary>ソートの基準となる順番</summary>
			var standadUnitSort = new CalibrationUnit[]
			{
				CalibrationUnit.μm,
				CalibrationUnit.nm,
				CalibrationUnit.mm,
				CalibrationUnit.chou,
				CalibrationUnit.Au,
				CalibrationUnit.inch,
				CalibrationUnit.thou,
				CalibrationUnit.cm
			};

			var convert = AppProperties.CalibrationUnitDisplayString;

			foreach (var sortUnit in standadUnitSort)
			{
				var unit = Calibration.ParseToD3ViewerCalibUnit(sortUnit);
				var str = convert.GetDisplayString(unit);

				units.Add(new Tuple<CalibrationUnit, string>(sortUnit, str));
			}
		}

		/// <summary>
		/// ソート済単位リスト
		/// </summary>
		public CalibrationUnit[] Units
		{
			get { return units.Select(u => u.Item1).ToArray(); }
		}

		/// <summary>
		/// ソート済単位文字列リスト
		/// </summary>
		public string[] UnitStrings
		{
			get { return units.Select(u => u.Item2).ToArray(); }
		}

		/// <summary>
		/// 単位から単位文字列を取得
		/// </summary>
		/// <param name="unit">単位の値</param>
		/// <returns>指定の単位に対応する文字列</returns>
		public string GetUnitString(CalibrationUnit unit)
		{
			// Returns the text of the first entry whose unit matches.
			return units.Where(u => u.Item1 == unit).FirstOrDefault().Item2;
		}

		/// <summary>
		/// 単位文字列から単位を取得
		/// </summary>
		/// <param name="unitString">単位を表す文字列</param>
		/// <returns>指定の単位文字列に対応する単位</returns>
		public CalibrationUnit GetUnit(string unitString)
		{
			// The display text is compared exactly, and if two units ever share one string, the
			// unit that comes earlier in the sort order wins.
			return units.Where(u => u.Item2 == unitString).FirstOrDefault().Item1;
		}
	}
}
