/*
 * Checks the result-list columns. Each column turns a measurement result into display text, gives
 * an empty string for result kinds it does not cover, and says in which measurement modes it is
 * shown.
 */
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.MeasurementResultListColumn;
using Xunit;

namespace MiraTo.Tests.M3DApp.Common
{
	public class ResultListColumnTests
	{
		/// <summary>
		/// Heights are scaled by 0.5 and XY positions by 2.0, so height 40 reads as 20 and point
		/// (3, 4) reads as (6, 8).
		/// </summary>
		static readonly Calibration Z = new Calibration(0.5, CalibrationUnit.Micron);
		static readonly Calibration XY = new Calibration(2.0, CalibrationUnit.Micron);

		/// <summary>
		/// Builds every kind of result around the same point (3, 4) and height 40, so the same
		/// expected strings hold for each kind.
		/// </summary>
		static IMeasurementResult Make(string kind)
		{
			switch (kind)
			{
				case "point":
					return new PointHeightResult(40, new Point(3, 4), Z, XY, null);
				case "relative":
					return new RelativePointResult(null, 1, 1, new PointHeightExPoint(new PointD(3, 4), 40, new Point(3, 4), Z, XY, null));
				case "intersection":
					return new LineIntersectionResult(new PointD(3, 4), 40, new Point(3, 4), new SegmentD(), new SegmentD(), Z, XY, null);
				default:
					// The circle through (1, 4), (5, 4) and (3, 6) has its centre at (3, 4) with
					// radius 2, so its centre X reads 3 * 2 = 6.
					return new CircleResult(new Circle(new[] { new PointD(1, 4), new PointD(5, 4), new PointD(3, 6) }), 40, new Point(3, 4), new PointD[0], Z, XY, null);
			}
		}

		[Theory]
		[InlineData("point")]
		[InlineData("relative")]
		[InlineData("intersection")]
		public void PointColumnsShowTheMeasuredPointCalibrated(string kind)
		{
			var result = Make(kind);
			Assert.Equal(MeasurementValueStringMaker.GetMeasurementValueString(6.0), new XColumn().GetValueString(result));
			Assert.Equal(MeasurementValueStringMaker.GetMeasurementValueString(8.0), new YColumn().GetValueString(result));
			Assert.Equal(MeasurementValueStringMaker.GetMeasurementValueString(20.0), new HeightColumn().GetValueString(result));
		}

		[Fact]
		public void CircleResultsLeaveThePointColumnsEmptyAndFillTheCentreColumns()
		{
			var result = Make("circle");
			// A circle result has no single measured point, so the point columns give an empty
			// string.
			Assert.Equal(string.Empty, new XColumn().GetValueString(result));
			Assert.Equal(string.Empty, new HeightColumn().GetValueString(result));
			Assert.Equal(MeasurementValueStringMaker.GetMeasurementValueString(6.0), new CenterXColumn().GetValueString(result));
		}

		[Theory]
		[InlineData(D3MeasurementMode.PointHeight, true, false)]
		[InlineData(D3MeasurementMode.RelativePoint, true, true)]
		[InlineData(D3MeasurementMode.Circle, false, true)]
		[InlineData(D3MeasurementMode.AreaHeight, false, false)]
		public void ColumnsAreShownInTheirMeasurementModes(D3MeasurementMode mode, bool x, bool centerHeight)
		{
			// The X column is shown in the point-height and relative-point modes. The
			// centre-height column is shown in the relative-point and circle modes. Neither is
			// shown in area-height mode.
			Assert.Equal(x, new XColumn().IsVisible(mode));
			Assert.Equal(centerHeight, new CenterHeightColumn().IsVisible(mode));
		}
	}
}
