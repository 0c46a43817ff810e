/*
 * Checks the static unit conversions and unit parsing of Calibration, the gain and intercept
 * mapping from raw values to calibrated ones and back, and how ImageCoordinateData places image
 * pixels relative to an origin.
 */
using System;
using System.Drawing;
using MiraTo.D3Measurement;
using Xunit;

namespace MiraTo.Tests
{
	public class CalibrationTests
	{
		[Fact]
		public void UnitsConvertByLengthAndPixelsStayAsTheyAre()
		{
			Assert.Equal(1000, Calibration.Convert(1, CalibrationUnit.mm, CalibrationUnit.Micron), 9);
			// A mil is a thousandth of an inch, 25.4 μm; Pixel is not a length, so its value
			// passes through unchanged.
			Assert.Equal(25.4, Calibration.Convert(1, CalibrationUnit.mil, CalibrationUnit.um), 9);
			Assert.Equal(3, Calibration.Convert(3, CalibrationUnit.Pixel, CalibrationUnit.nm));
			Assert.Equal(CalibrationUnit.nm, Calibration.GetSmallerUnit(CalibrationUnit.mm, CalibrationUnit.nm));

			// A gain of 0.5 and an intercept of 2 give 0.5 * 2 + 2 = 3 μm for raw 2, which reads
			// 3000 nm after Convert; CalcOriginalValue maps 3000 back to 2.
			var c = new Calibration(0.5, 2, CalibrationUnit.um);
			c.Convert(CalibrationUnit.nm);
			Assert.Equal(3000, c.GetCalibValue(2), 9);
			Assert.Equal(2, c.CalcOriginalValue(3000));
		}

		[Fact]
		public void BaseHeightCalibratesToZero()
		{
			// A base height of 40 sets the intercept to -0.25 * 40 = -10, so raw 40 calibrates to
			// 0 and the result equals, by value, a calibration built from that intercept.
			var c = new Calibration(0.25, CalibrationUnit.um, 40);
			Assert.Equal(0, c.GetCalibValue(40));
			Assert.Equal(-10, c.Intercept);
			Assert.Equal(new Calibration(0.25, -10, CalibrationUnit.um), c);
		}

		[Fact]
		public void UnitsParseFromNamesAndDisplayStrings()
		{
			Assert.Equal(CalibrationUnit.um, Calibration.ParseUnit("Micrometer"));
			Assert.Equal(CalibrationUnit.um, Calibration.ParseUnit("μm"));
			Assert.Equal(CalibrationUnit.um, Calibration.ParseUnit("um"));
			Assert.Equal("μm", new Calibration(1, CalibrationUnit.P).UnitString);
			CalibrationUnit unit;
			Assert.False(Calibration.TryParseUnit("furlong", out unit));
			Assert.Throws<ArgumentException>(() => Calibration.ParseUnit("furlong"));
		}

		[Fact]
		public void BottomLeftCoordinatesCountUpwardFromTheOrigin()
		{
			// Coordinates are X = image x - 10 and Y = 99 - image y, so image Y and coordinate Y
			// convert both ways.
			var c = new ImageCoordinateData(ImageOrigin.BottomLeft, new Point(10, 99));
			Assert.Equal(new Point(-10, 99), c.GetCoordinateValue(0, 0));
			Assert.Equal(0, c.GetImageY(99));
			Assert.Equal(30, c.GetImageY(c.GetCoordinateYValue(30)));
		}
	}
}
