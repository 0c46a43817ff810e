/*
 * Holds a result to draw, with Enabled and Unclip switches.
 */
using MiraTo.D3Measurement.PointHeightEx;

namespace MiraTo.M3DApp.PointHeightEx
{
	internal interface IPointHeightExMeasurementPosDrawer
	{
		bool Enabled { get; set; }
		bool Unclip { get; set; }
		IPointHeightExResult Result { get; set; }
	}
}
