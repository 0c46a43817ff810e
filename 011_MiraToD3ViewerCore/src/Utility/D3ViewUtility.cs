/*
 * Computes a scale ratio for a point at depth z from the model sizes, the z clipping range, the
 * height sample and the perspective angle.
 */
using System;

namespace MiraTo.D3Viewer.Core.Utility
{
	public class D3ViewUtility
	{
		public static double GetShapeRatio(D3ViewerData data, int height, double z)
		{
			double num;
			double ratio;
			double apparentSize;
			double halfAngle;
			// The uint cast also rejects negative values, so height must be 0 to 65535.
			if ((uint)height > 65535u)
			{
				throw new ArgumentOutOfRangeException();
			}
			D3ViewerClippingData clippingData = data.ApplicationData.ClippingData;
			if (clippingData.ClipZ)
			{
				num = (clippingData.MaxZ - clippingData.MinZ) / 65535.0;
			}
			else
			{
				num = 1.0;
			}
			double zSizeNM = data.ModelData.ZSizeNM * num;
			double maxSizeNM = Math.Max(0.0, data.ModelData.XSizeNM);
			maxSizeNM = Math.Max(maxSizeNM, data.ModelData.YSizeNM);
			maxSizeNM = Math.Max(maxSizeNM, zSizeNM);
			double yShare = data.ModelData.YSizeNM / maxSizeNM;
			// The expression height / 32768 - 1 maps 0 to -1 and 32768 to 0, and the result is
			// scaled by the Z share of the largest model side.
			double relativeHeight = zSizeNM / maxSizeNM * ((double)height * 3.0517578125E-05 - 1.0);
			double scaledHeight = data.ApplicationData.D3RatioZ * relativeHeight;
			z = Math.Abs(z) - scaledHeight;
			// A zero distance returns double.MaxValue instead of dividing by zero.
			if (z == 0.0)
			{
				ratio = 1.7976931348623157E+308;
			}
			else
			{
				apparentSize = yShare / z;
				halfAngle = data.ApplicationData.PerspectiveAngle * 0.5;
				ratio = apparentSize / Math.Tan(halfAngle);
			}
			return ratio;
		}
	}
}
