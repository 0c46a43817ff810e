/*
 * Holds the correction points, read and written as an array or set together with a peek size
 * through SetInitValue; PeekSize and GCalibration are write-only, and PointsChanged is exposed.
 */
using System;
using System.Drawing;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Edit.LevelCorrection
{
	internal interface ILevelCorrectionOperation
	{
		event EventHandler PointsChanged;

		int PeekSize { set; }

		Point[] Points { get; set; }

		int PointCount { get; }

		Calibration GCalibration { set; }

		void Initialize();
		void Uninitialize();

		void SetInitValue(int peekSize, Point[] points);
		void ResetPoints();
	}
}
