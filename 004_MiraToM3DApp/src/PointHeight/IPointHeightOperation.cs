/*
 * Takes the XY and G calibrations and the XY coordinates through write-only properties, raises
 * CursorMoved, and exposes the point height at the cursor.
 */
using System;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeight;

namespace MiraTo.M3DApp.PointHeight
{
	internal interface IPointHeightOperation
	{
		event EventHandler CursorMoved;

		Calibration XYCalibration { set; }
		Calibration GCalibration { set; }
		ImageCoordinateData XYCoordinate { set; }

		PointHeightResult CursorPointHeight { get; }
	}
}
