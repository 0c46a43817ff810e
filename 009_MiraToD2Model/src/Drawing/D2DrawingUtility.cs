/*
 * Multiplies a non-solid pen's dash lengths by a zoom ratio and leaves the pen in Custom style
 * carrying the scaled pattern.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MiraTo.D2Model.Drawing
{
	static class D2DrawingUtility
	{
		public static void AdjustDashPattern( Pen pen, float ratio )
		{
			if( pen.DashStyle != DashStyle.Solid )
			{
				float[] dashPattern = pen.DashPattern;
				for( int i = 0; i < dashPattern.Length; i++ )
					dashPattern[i] *= ratio;

				pen.DashStyle = DashStyle.Custom;
				pen.DashPattern = dashPattern;
			}
		}
	}
}
