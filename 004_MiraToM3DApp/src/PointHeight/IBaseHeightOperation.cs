/*
 * Raises SetBaseHeight and exposes the base height as an int along with its rectangle; the G
 * calibration can only be written.
 */
using System;
using System.Drawing;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.PointHeight
{
	internal interface IBaseHeightOperation
	{
		event EventHandler SetBaseHeight;

		Calibration GCalibration { set; }
		int BaseHeight { get; }

		Rectangle BaseRectangle { get; }
	}
}
