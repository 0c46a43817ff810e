/*
 * Rounding and range-clamping helpers.
 */
using System;

namespace MiraTo
{
	public static class NumUtil
	{
		public static double HalfAdjust(double num)
		{
			// Halves round up toward positive infinity: 2.5 gives 3, and -2.5 gives -2.
			return Math.Floor(num + 0.5);
		}

		public static float HalfAdjust(float num)
		{
			return (float)Math.Floor(num + 0.5);
		}

		public static int AdjustRange(int val, int min, int max)
		{
			// Raises the value to min, then lowers it to max. If min > max, max wins: 5 in [10,3]
			// gives 3.
			val = Math.Max(val,min);
			val = Math.Min(val,max);
			return val;
		}

		public static double AdjustRange(double val, double min, double max)
		{
			val = Math.Max(val,min);
			val = Math.Min(val,max);
			return val;
		}

		public static bool IsInRange(int val, int min, int max)
		{
			return (min <= val && val <= max);
		}
	}
}
