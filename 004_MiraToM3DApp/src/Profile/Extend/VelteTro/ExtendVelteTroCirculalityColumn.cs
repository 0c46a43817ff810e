/*
 * Supplies two result-list columns for the VelteTro extension. The sphericity column shows a value
 * only for ExtendVelteTroSphericity results. The circularity column wraps another profile column:
 * it shows the circularity of VelteTro circularity and sphericity results and hands every other
 * result, its header name and part of its visibility to the wrapped column. Both columns appear
 * only in profile measurement mode and take their unit text from ExtendCircle.GetUnitString.
 */
using System;
using MiraTo.M3DApp.Common.MeasurementResultListColumn;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.Extend.Circle;
using MiraTo.M3DUI.Profile.Extend.VelteTro;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;

namespace MiraTo.M3DApp.Profile.Extend.VelteTro
{
	/// <summary>
	/// Sphericity column, shown only in profile mode and in the VelteTro chart mode.
	/// </summary>
	public class ExtendVelteTroSphericityColumn : IDisplayProfileColumn, IDisplayMeasurementColumn
	{
		#region IDisplayMeasurementColumn メンバー

		public string ColumnName { get { return VelteTroResource.MeasurementItemNameSphericity; } }
		/// <summary>
		/// Visible only in profile measurement mode; every other mode hides the column.
		/// </summary>
		public bool IsVisible(D3MeasurementMode mode)
		{
			if (mode == D3MeasurementMode.Profile)
			{
				return true;
			}
			return false;
		}
		public string GetValueUnit(Calibration calib, Calibration zCalib)
		{
			return ExtendCircle.GetUnitString(calib, zCalib);
		}
		public string GetValueString(IMeasurementResult result)
		{
			// Any other result type gets an empty cell rather than a value.
			if (result is ExtendVelteTroSphericity)
			{
				return MeasurementValueStringMaker.GetMeasurementValueString(((ExtendVelteTroSphericity)result).Sphericity.Value);
			}
			return String.Empty;
		}

		#endregion

		#region IDisplayProfileColumn メンバー

		public bool IsVisible(ProfileChartModeIndex profileChartMode)
		{
			return profileChartMode == ProfileChartModeIndex.Extend;
		}

		#endregion
	}

	/// <summary>
	/// Wraps an existing column so it also shows circularity for VelteTro results and falls back
	/// to the wrapped column for all others.
	/// </summary>
	public class ExtendVelteTroCirculalityColumn : IDisplayProfileColumn, IDisplayMeasurementColumn
	{
		/// <summary>
		/// Wrapped column that supplies the header text, fallback values for non-VelteTro results
		/// and part of the chart-mode visibility.
		/// </summary>
		private readonly IDisplayProfileColumn baseColumn;

		public ExtendVelteTroCirculalityColumn(IDisplayProfileColumn baseColumn)
		{
			this.baseColumn = baseColumn;
		}

		#region IDisplayMeasurementColumn メンバー

		public string ColumnName { get { return baseColumn.ColumnName; } }
		public bool IsVisible(D3MeasurementMode mode)
		{
			if (mode == D3MeasurementMode.Profile)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The unit comes from the circle calibration, not from the wrapped column, even for rows
		/// whose values come from the wrapped column.
		/// </summary>
		public string GetValueUnit(Calibration calib, Calibration zCalib)
		{
			return ExtendCircle.GetUnitString(calib, zCalib);
		}
		/// <summary>
		/// A sphericity result also carries the circularity of its inner circle, so both VelteTro
		/// result types fill this column with a circularity value.
		/// </summary>
		public string GetValueString(IMeasurementResult result)
		{
			if (result is ExtendVelteTroCirculality)
			{
				return MeasurementValueStringMaker.GetMeasurementValueString(((ExtendVelteTroCirculality)result).Circulality.Value);
			}
			else if (result is ExtendVelteTroSphericity)
			{
				return MeasurementValueStringMaker.GetMeasurementValueString(((ExtendVelteTroSphericity)result).Circulality.Value);
			}

			// Results of other tools keep the wrapped column's text, so the wrapper loses none of
			// the existing values.
			return baseColumn.GetValueString(result);
		}

		#endregion

		#region IDisplayProfileColumn メンバー

		public bool IsVisible(ProfileChartModeIndex profileChartMode)
		{
			// Stays visible wherever the wrapped column is, and also in the extended-tool mode.
			return baseColumn.IsVisible(profileChartMode) || profileChartMode == ProfileChartModeIndex.Extend;
		}

		#endregion
	}
}
