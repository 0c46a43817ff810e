/*
 * Holds two widths on one source profile as pairs of point numbers. Each width is recomputed from
 * the profile's X positions on every read, so a calibration passed on through SetCalibration shows
 * in later values.
 */
using System;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.D3Measurement.Width
{
	/// <summary>
	/// 断面の幅計測結果: two widths, each between two point numbers of the source profile.
	/// </summary>
	public class WidthResult : IMeasurementResult, IProfileBasedResult
	{
		public WidthResult(int width1Index1, int width1Index2, int width2Index1, int width2Index2, ProfileResult sourceProfile)
		{
			Width1Indices = new[] { width1Index1, width1Index2 };
			Width2Indices = new[] { width2Index1, width2Index2 };
			SourceProfile = sourceProfile;
		}

		public int[] Width1Indices { get; }

		public int[] Width2Indices { get; }

		public ProfileResult SourceProfile { get; }

		/// <summary>幅１ (XY 単位)</summary>
		public MeasurementValue Width1 => GetWidth(Width1Indices);

		/// <summary>幅２ (XY 単位)</summary>
		public MeasurementValue Width2 => GetWidth(Width2Indices);

		public void SetCalibration(Calibration newXYCalib, Calibration newZCalib)
		{
			SourceProfile.SetCalibration(newXYCalib, newZCalib);
		}

		/// <summary>
		/// XY coordinates do not enter this result, so there is nothing to update.
		/// </summary>
		public void SetXYCoordinate(ImageCoordinateData newXYCoordinate)
		{
		}

		private MeasurementValue GetWidth(int[] indices)
		{
			// Index order does not matter: X positions 4.0 and 1.5 give 2.5. The result carries
			// the profile's XY unit.
			var w = Math.Abs(SourceProfile.IndexToX(indices[1]) - SourceProfile.IndexToX(indices[0]));
			return new MeasurementValue(w, SourceProfile.XYCalibration.UnitString);
		}
	}
}
