using System;
using System.Linq;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement.SurfaceRoughness;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.SurfaceRoughness
{
	/// <summary>
	/// Checks the S- and L-filter nesting indexes (nm) before a surface-roughness analysis. NaN or
	/// 0 means the filter is not used. The S-filter must be one of the values offered; with both
	/// filters in use the S-filter must be shorter than the L-filter, or no wavelength is left
	/// between them.
	/// </summary>
	internal class SurfaceRoughnessFilterValueValidator
	{
		private readonly double[] sFilterValues;

		public SurfaceRoughnessFilterValueValidator(SurfaceRoughnessAnalyzer analyzer, double[] sFilterValues)
		{
			this.sFilterValues = sFilterValues;
		}

		/// <summary>
		/// Returns false and sets invalidMessage when the filter values cannot be used.
		/// </summary>
		public bool Validate(IRoi roi, double sFilter, double lFilter, ref string invalidMessage)
		{
			bool sUsed = IsUsed(sFilter);
			bool lUsed = IsUsed(lFilter);

			if (sUsed && sFilterValues != null && sFilterValues.Length > 0 && !sFilterValues.Contains(sFilter))
			{
				invalidMessage = MessageResource.FilterFailed;
				return false;
			}
			if (sUsed && lUsed && sFilter >= lFilter)
			{
				invalidMessage = MessageResource.FilterFailed;
				return false;
			}
			return true;
		}

		private static bool IsUsed(double filter)
		{
			return !double.IsNaN(filter) && filter > 0;
		}
	}
}
