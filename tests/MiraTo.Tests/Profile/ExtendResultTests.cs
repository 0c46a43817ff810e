using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using MiraTo.D2Model;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common.Csv;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Profile.Extend.Angle;
using MiraTo.M3DApp.Profile.Extend.Circle;
using MiraTo.M3DApp.Profile.Extend.Depth;
using MiraTo.M3DApp.Profile.Extend.Distance;
using MiraTo.M3DApp.Profile.Extend.Intersection;
using MiraTo.M3DApp.Profile.Extend;
using MiraTo.M3DApp.Profile.Extend.AbrasionLoss;
using MiraTo.M3DApp.Profile.Extend.Line;
using MiraTo.M3DApp.Profile.Extend.Peak;
using MiraTo.M3DApp.Profile.Extend.Persister;
using MiraTo.M3DApp.Profile.Extend.Component;
using MiraTo.M3DApp.Profile.Extend.Serration;
using MiraTo.M3DApp.Profile.Extend.SyteVex.Comparison;
using MiraTo.M3DApp.Profile.Extend.VelteTro;
using MiraTo.M3DUI.Profile.Extend;
using Xunit;

namespace MiraTo.Tests
{
	using LinearFunction = MiraTo.D2Model.LinearFunction;

	public class ExtendResultTests
	{
		/// <summary>Profile along row 0: 2 μm per pixel, heights in nm.</summary>
		/// <summary>Heights rising by <paramref name="step"/> a pixel along X, XY in μm at 2 a pixel, Z in nm.</summary>
		private static D3ViewerData MicronAndNanometreData(int step)
		{
			var data = new D3ViewerData(new Size(8, 2));
			for (int x = 0; x < 8; x++)
				data.ModelData.HeightData.SetHeight(x * step, x, 0);
			data.ModelData.Calibration = 2;
			data.ModelData.CalibrationUnit = D3ViewerCalibrationUnit.um;
			data.ModelData.GCalibration = 1;
			data.ModelData.GCalibrationUnit = D3ViewerCalibrationUnit.nm;
			return data;
		}

		/// <summary>Writes the results' DPR elements and reads them back through the restorers, in their order.</summary>
		private static IExtendProfileResult[] SaveAndRestore(IExtendProfileResult[] saved, D3ViewerData data, out XmlElement[] elements, params DprRestorer[] restorers)
		{
			var ids = new Dictionary<IExtendProfileResult, Guid>();
			foreach (var result in saved)
				ids[result] = Guid.NewGuid();
			var doc = new XmlDocument();
			elements = Array.ConvertAll(saved, r => r.CreateXmlElement(doc, ids));
			var table = new Dictionary<Guid, IExtendProfileResult>();
			return Array.ConvertAll(elements, e => Array.Find(restorers, r => r.CheckXmlElement(e)).FromXml(e, table, data));
		}

		private static ProfileResult Profile(params int[] heights)
		{
			var line = new ProfileLineRoi(new Point(0, 0), new Point(heights.Length - 1, 0), false);
			return new ProfileResult(new ProfileLine(line, 0, heights.Length - 1), new[] { ProfileTests.Section(heights) },
				new Calibration(2, CalibrationUnit.um), new Calibration(1, CalibrationUnit.nm), null, true, 80000);
		}

		// Samples 0, 4 and 8 lie on the circle around (8000 nm, 0) with radius 10000 nm.
		private static readonly int[] Arc = { 6000, 7000, 9000, 9500, 10000, 9600, 9100, 8100, 6000 };

		[Fact]
		public void ThreePointCircleGoesThroughThePickedSamplesAndItsBandSpansEverySampleBetween()
		{
			var profile = Profile(Arc);
			var circle = ExtendCircleMeasurement.MeasureCircle3Points(8, 0, 4, profile);
			Assert.Equal(8000, circle.Center.X, 3);
			Assert.Equal(0, circle.Center.Y, 3);
			Assert.Equal(10000, circle.Radius.Value, 3);
			Assert.True(circle.Circulality.IsEmpty);

			double inside = 10000, outside = 10000;
			for (int i = 0; i < Arc.Length; i++)
			{
				double r = Math.Sqrt(Math.Pow(2000.0 * i - 8000, 2) + Math.Pow(Arc[i], 2));
				inside = Math.Min(inside, r);
				outside = Math.Max(outside, r);
			}
			var band = ExtendCircleMeasurement.MeasureCirculality3Points(0, 4, 8, profile);
			Assert.Equal(inside, band.InsideRadius, 3);
			Assert.Equal(outside, band.OutsideRadius, 3);
			Assert.Equal(outside - inside, band.Circulality.Value, 3);
		}

		[Theory]
		[InlineData(0, 0, 8)]   // a repeated sample
		[InlineData(0, 1, 2)]   // three samples on one straight line
		public void ThreePointCircleIsNullWithoutThreeSamplesOnACircle(int p1, int p2, int p3)
		{
			Assert.Null(ExtendCircleMeasurement.MeasureCircle3Points(p1, p2, p3, Profile(0, 10, 20, 30, 40, 50, 60, 70, 80)));
		}

		[Fact]
		public void RangeCircleIsFittedOverAllSamplesOfItsRangesAndNeedsThreeOfThem()
		{
			var profile = Profile(6000, 7000, 7800, 8000, 10000, 9000, 6000, 8000, 6000);
			// The single-sample ranges 0..0, 4..4 and 8..8 hold just the three circle samples.
			var circle = ExtendCircleMeasurement.MeasureCircle2Points(new[] { 0, 0, 4, 4, 8, 8 }, profile);
			Assert.Equal(10000, circle.Radius.Value, 3);
			Assert.Null(ExtendCircleMeasurement.MeasureCircle2Points(3, 4, profile));
			Assert.Null(ExtendCircleMeasurement.MeasureCircle2Points(new[] { 5 }, profile));
		}

		[Theory]
		[InlineData(10f, Math.PI / 4)]      // both points right of the crossing
		[InlineData(0f, 3 * Math.PI / 4)]   // the second point on the other side
		public void AngleIsTakenBetweenTheLinesOnTheSidesOfTheirPickedPoints(float point2X, double expected)
		{
			var profile = Profile(0, 1, 2, 3, 4, 5, 6, 7);
			var rising = new ExtendLine(new LinearFunction(1, 0), profile);
			var level = new ExtendLine(new LinearFunction(0, 5), profile);
			var angle = new ExtendAngle(rising, level, new PointF(10, 10), new PointF(point2X, 5), 100, profile);
			Assert.Equal(expected, angle.Angle.Value, 5);
			Assert.True(angle.IsDepended(level));
		}

		[Fact]
		public void IntersectionsOfTwoLinesALineAndACircleAndTwoCircles()
		{
			var profile = Profile(0, 1, 2, 3, 4, 5, 6, 7);
			var rising = new ExtendLine(new LinearFunction(1, 0), profile);
			var level = new ExtendLine(new LinearFunction(0, 3), profile);
			var circle = new ExtendCircle(5, new PointF(5, 0), profile);

			// The lines are in the common smaller unit (nm); the point is kept as X in μm, Y in nm.
			var cross = Assert.Single(ExtendIntersection.Create(rising, level, profile));
			Assert.Equal(0.003, cross.Position.X, 6);
			Assert.Equal(3, cross.Position.Y, 6);

			var onCircle = ExtendIntersection.Create(circle, level, profile);
			Assert.Equal(2, onCircle.Length);
			Assert.Contains(onCircle, p => Math.Abs(p.Position.X - 0.001) < 1e-6 && Math.Abs(p.Position.Y - 3) < 1e-4);
			Assert.Contains(onCircle, p => Math.Abs(p.Position.X - 0.009) < 1e-6 && Math.Abs(p.Position.Y - 3) < 1e-4);
			Assert.True(onCircle[0].IsDepended(circle));

			Assert.Null(ExtendIntersection.Create(circle, new ExtendCircle(1, new PointF(0, 0), profile), profile));
		}

		[Fact]
		public void DistanceBetweenTwoPeaksHasItsLegsInTheAxisUnitsAndTheNormalInTheAdjustedUnit()
		{
			var profile = Profile(0, 3000, 0, 0, 7000, 0);
			// Peak positions are chart values: X in μm, Y in nm.
			var peak1 = new ExtendPeak(new PointF(2, 3000), profile, 1, null);
			var peak2 = new ExtendPeak(new PointF(8, 7000), profile, 4, null);
			var distance = new ExtendDistance(peak2, peak1, true, true, true, profile);
			Assert.Equal(6, distance.HorizontalDistance.Value, 6);
			Assert.Equal(4000, distance.VerticalDistance.Value, 6);
			// The normal length is taken in the smaller unit, nm: 6 μm and 4000 nm make sqrt(6000² + 4000²).
			Assert.Equal(Math.Sqrt(6000.0 * 6000 + 4000.0 * 4000), distance.NormalDistance.Value, 6);
			Assert.True(distance.IsDepended(peak1));
		}

		/// <summary>A tip of flanks y = x and y = 20 - x worn down to 7 (6 at its middle); 1 μm per pixel and per height step.</summary>
		private static ProfileResult WornTip()
		{
			var heights = new int[21];
			for (int x = 0; x <= 20; x++)
				heights[x] = Math.Min(Math.Min(x, 20 - x), 7);
			heights[10] = 6;
			var line = new ProfileLineRoi(new Point(0, 0), new Point(20, 0), false);
			return new ProfileResult(new ProfileLine(line, 0, 20), new[] { ProfileTests.Section(heights) },
				new Calibration(1, CalibrationUnit.um), new Calibration(1, CalibrationUnit.um) { UnitDisplayString = new CsvCalibrationUnitDisplayString() },
				null, true, 80000);
		}

		[Fact]
		public void VsiAbrasionLossIsMeasuredFromTheOriginalWidthLineDownToTheWornTip()
		{
			// The flanks in either order; the original width 4 lies where the unworn tip was 4 wide, at height 8.
			var loss = new ExtendVsiAbrasionLoss(WornTip(), new LinearFunction(-1, 20), new LinearFunction(1, 0), 4);
			Assert.Equal(1, loss.AbrasionLoss1.Value, 6);       // at the left end, x 8
			Assert.Equal(2, loss.AbrasionLoss2.Value, 6);       // at the middle, x 10
			Assert.Equal(1, loss.AbrasionLoss3.Value, 6);       // at the right end, x 12
			Assert.Equal(4 / 3.0, loss.AbrasionLossAverage.Value, 6);
			Assert.Equal(6, loss.Abrasion.Value, 6);            // the worn flat from x 7 to 13
			Assert.Equal(4, loss.OriginAbrasion.Value, 6);
		}

		[Fact]
		public void VsiAbrasionWidthIsShownInTheXYUnitWhenTheHeightsUseASmallerUnit()
		{
			// The worn tip again, its heights now in nm (1000 nm a step), so the lines and the width are worked in nm.
			var tip = WornTip();
			var profile = new ProfileResult(tip.ProfileLine, tip.SectionDatas, new Calibration(1, CalibrationUnit.um),
				new Calibration(1000, CalibrationUnit.nm) { UnitDisplayString = new CsvCalibrationUnitDisplayString() }, null, true, 80000);
			var loss = new ExtendVsiAbrasionLoss(profile, new LinearFunction(-1, 20000), new LinearFunction(1, 0), 4);
			Assert.Equal(4, loss.OriginAbrasion.Value, 6);
			Assert.Equal(6, loss.Abrasion.Value, 6);            // 6 μm like the original width, not 6000
			Assert.Equal(loss.OriginAbrasion.Unit, loss.Abrasion.Unit);
			Assert.Equal(2, loss.AbrasionLoss2.Value, 6);
		}

		[Theory]
		[InlineData(1, 2, 4)]      // both flanks rising
		[InlineData(0, -1, 4)]     // a level line
		[InlineData(1, -1, 0)]     // no original width
		[InlineData(1, -1, 4, 30)] // the falling flank lies above the whole profile
		public void VsiAbrasionLossRejectsLinesOrWidthsThatMakeNoWornTip(double slope1, double slope2, double width, double intercept2 = 20)
		{
			Assert.Throws<ArgumentException>(() => new ExtendVsiAbrasionLoss(WornTip(), new LinearFunction(slope1, 0), new LinearFunction(slope2, intercept2), width));
		}

		[Fact]
		public void SerrationTakesWidthAndDepthsBelowTheBaseHeightBetweenTheCursors()
		{
			var profile = Profile(100, 40, 30, 60, 20, 50, 100);
			// Samples 1..5 at or below 50 nm: 40, 30, 20 and 50 (60 stands above and is left out).
			var serration = new ExtendSerration(5, 1, 50, profile);
			Assert.Equal(8, serration.Width.Value, 9);
			Assert.Equal(0, serration.DepthMin.Value, 9);
			Assert.Equal(30, serration.DepthMax.Value, 9);
			Assert.Equal(15, serration.DepthAvg.Value, 9);

			// Cursors past the profile are held to its ends.
			Assert.Equal(12, new ExtendSerration(-3, 20, 50, profile).Width.Value, 9);
		}

		[Theory]
		[InlineData(3, 3, 50, false)]   // both cursors on one sample
		[InlineData(1, 5, 10, true)]    // nothing between them lies at or below the base
		public void SerrationWithoutARangeOrWithoutASampleBelowTheBaseHasNoDepths(int cursor1, int cursor2, int baseHeight, bool hasWidth)
		{
			var serration = new ExtendSerration(cursor1, cursor2, baseHeight, Profile(100, 40, 30, 60, 20, 50, 100));
			Assert.Equal(hasWidth, !serration.Width.IsEmpty);
			Assert.True(serration.DepthMin.IsEmpty);
			Assert.True(serration.DepthMax.IsEmpty);
			Assert.True(serration.DepthAvg.IsEmpty);
		}

		[Theory]
		[InlineData(-5, "2000:-5000;8000:1000;14000:-5000")]   // centre below the profile: the upper arc is the base
		[InlineData(5, "2000:5000;8000:-1000;14000:5000")]     // centre above it: the lower arc
		public void DepthsAgainstABaseCircleInAnotherUnitAreTakenOnTheArcFacingTheProfile(double centerY, string expected)
		{
			// A level profile at 0 nm over 0..16 μm and a circle of radius 6 μm around (8, centerY) μm, converted
			// to nm for the measurement: the arc facing the profile reaches 1 μm past it at x 8 μm and lies 5 μm
			// off it at its ends. Each region between crossings gives its deepest point (x and depth in nm),
			// dips of the profile below the base positive, bulges above it negative.
			var depths = new ExtendDepthCircle(6, new PointD(8, centerY), CalibrationUnit.um).MeasureDepth(Profile(0, 0, 0, 0, 0, 0, 0, 0, 0));
			Assert.Equal(expected, string.Join(";", Array.ConvertAll(depths, d => Math.Round(d.MeasurementPosX) + ":" + Math.Round(d.Depth.Value))));
		}

		[Fact]
		public void ComparisonBasisProfilesAreStoredOnePerFileReadBackAndDeleted()
		{
			string folder = Path.Combine(Path.GetTempPath(), "p4ext-basis-" + Guid.NewGuid().ToString("N"));
			try
			{
				var list = new ExtendSyteVexComparisonSectionDataList(new ExtendSyteVexComparisonSectionDataPersister(folder));
				Assert.Equal(0, list.Count);
				ExtendDepthSectionData Section(double y) =>
					new ExtendDepthSectionData(new ExtendSectionData(new[] { 0.0, 1.5, 3.0 }, new[] { y, -0.25, 2 * y }, CalibrationUnit.um, CalibrationUnit.nm));
				list.Add(new ExtendSyteVexComparisonSectionData(null, "Part", Section(7)));
				list.Add(new ExtendSyteVexComparisonSectionData(null, "Part(1)", Section(9)));
				Assert.Equal(2, Directory.GetFiles(folder, "*.bsd").Length);
				// A file that does not parse is passed over.
				File.WriteAllText(Path.Combine(folder, "broken.bsd"), "Broken\nMicroFurlong\n");

				var reloaded = new ExtendSyteVexComparisonSectionDataList(new ExtendSyteVexComparisonSectionDataPersister(folder));
				Assert.Equal(2, reloaded.Count);
				var part = reloaded.GetData("Part").SectionData;
				Assert.Equal(CalibrationUnit.um, part.XUnit);
				Assert.Equal(CalibrationUnit.nm, part.YUnit);
				Assert.Equal(new[] { 0.0, 1.5, 3.0 }, part.SectionData.XValues);
				Assert.Equal(new[] { 7.0, -0.25, 14.0 }, part.SectionData.YValues);

				reloaded.RemoveAt("Part");
				Assert.False(reloaded.ContainsName("Part"));
				Assert.Equal(2, Directory.GetFiles(folder, "*.bsd").Length);   // Part(1) and the broken one
				Assert.Equal("Part(1)", Assert.Single(new ExtendSyteVexComparisonSectionDataPersister(folder).LoadAll()).Name);
			}
			finally
			{
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void SphericityOfTheCrossingLinesIsTheLargestCircularityOfTheirCircles()
		{
			var profile = Profile(0, 1, 2, 3, 4, 5, 6, 7);
			var alongX = new ExtendVelteTroCirculality(10, 9.8, 10.1, new PointF(4, 0), profile);
			var alongY = new ExtendVelteTroCirculality(10, 9.7, 10.2, new PointF(4, 0), profile);
			Assert.Equal(0.3, alongX.Circulality.Value, 9);

			var spheres = ExtendVelteTroSphericity.Create(new[] { alongX, alongY });
			Assert.Equal(2, spheres.Length);
			Assert.All(spheres, s => Assert.Equal(0.5, s.Sphericity.Value, 9));
			Assert.Equal(0.3, spheres[0].Circulality.Value, 9);
		}

		[Fact]
		public void LineToolFitsTheLineToTheMarkedRangesInTheSmallerUnit()
		{
			// Heights 10 i + 5 nm at x = 2 i μm, except samples 0 and 4 that lie off the line.
			var profile = Profile(999, 15, 25, 35, -999, 55, 65, 75);
			// Ranges 1..4 and 7..5 (end index left out) hold samples 1, 2, 3, 5 and 6; the unpaired 0 is ignored.
			var line = ExtendLineTool.MakeMeasureResult(new List<int> { 1, 4, 7, 5, 0 }, profile);
			Assert.Equal(10 / 2000.0, line.Func.Slope, 9);
			Assert.Equal(5, line.Func.Intercept, 6);
			Assert.Same(profile, line.SourceProfile);

			Assert.Null(ExtendLineTool.MakeMeasureResult(new List<int> { 3 }, profile));
		}

		[Theory]
		[InlineData(ExtendProfilePeakTypeIndex.Top, 3, 190)]      // the first of the two highest samples
		[InlineData(ExtendProfilePeakTypeIndex.Bottom, 2, 80)]     // the first of the two lowest
		public void PeakToolTakesTheHighestOrLowestSampleOfTheRangeAndReusesAPeakAlreadyThere(ExtendProfilePeakTypeIndex type, int index, int height)
		{
			var data = new D3ViewerData(new Size(8, 1));
			var document = D3MeasurementDocument.FromData(data, new ApplicationSetting(), null);
			var profile = Profile(500, 110, 80, 190, 190, 80, 140, 0);

			var peak = ExtendPeakTool.MakeMeasureResult(1, 6, type, profile, document);
			Assert.Equal(new PointF(2 * index, height), peak.Position);
			Assert.NotSame(peak, ExtendPeakTool.MakeMeasureResult(1, 6, type, profile, document));

			document.Results.Add(peak);
			Assert.Same(peak, ExtendPeakTool.MakeMeasureResult(1, 6, type, profile, document));
		}

		[Fact]
		public void LeastSquaresLineMinimisesVerticalOrPerpendicularResiduals()
		{
			double[] x = { 0, 1, 2, 3 }, y = { 0, 0, 2, 2 };
			var vertical = (LinearFunction)new MethodOfLeastSquares(MethodOfLeastSquares.Type.Linear, x, y).Function;
			Assert.Equal(0.8, vertical.Slope, 9);
			Assert.Equal(-0.2, vertical.Intercept, 9);

			// Principal axis: slope (syy - sxx + sqrt((syy - sxx)^2 + 4 sxy^2)) / (2 sxy), with sxx 5, syy 4, sxy 4.
			var perpendicular = (LinearFunction)new MethodOfLeastSquares(MethodOfLeastSquares.Type.NotY, x, y).Function;
			double slope = (-1 + Math.Sqrt(65)) / 8;
			Assert.Equal(slope, perpendicular.Slope, 9);
			Assert.Equal(1 - slope * 1.5, perpendicular.Intercept, 9);

			var exact = (LinearFunction)new MethodOfLeastSquares(MethodOfLeastSquares.Type.Straight, new double[] { 1, 2, 4 }, new double[] { 3, 5, 9 }).Function;
			Assert.Equal(2, exact.Slope, 9);
			Assert.Equal(1, exact.Intercept, 9);
		}

		[Fact]
		public void DprElementOfAnIntersectionRestoresItsPointWhereItWasSavedWhenXYAndZUnitsDiffer()
		{
			var data = MicronAndNanometreData(1);

			var profile = Profile(0, 1, 2, 3, 4, 5, 6, 7);
			var rising = new ExtendLine(new LinearFunction(1, 0), profile);
			var level = new ExtendLine(new LinearFunction(0, 3), profile);
			var cross = Assert.Single(ExtendIntersection.Create(rising, level, profile));
			var saved = new IExtendProfileResult[] { rising, level, cross };
			XmlElement[] elements;
			var restored = SaveAndRestore(saved, data, out elements, ExtendLine.DprRestorer, ExtendIntersection.DprRestorer);

			// X in μm and Y in nm as saved, not converted a second time from nm.
			var restoredCross = Assert.IsType<ExtendIntersection>(restored[2]);
			Assert.Equal(0.003, restoredCross.Position.X, 6);
			Assert.Equal(3, restoredCross.Position.Y, 6);
		}

		[Fact]
		public void DprElementsOfAnAngleAndItsLinesRestoreTheLinesTheAngleAndTheirProfileFromTheData()
		{
			var data = MicronAndNanometreData(10);

			var profile = Profile(0, 10, 20, 30, 40, 50, 60, 70);
			var rising = new ExtendLine(new LinearFunction(1, 0), profile);
			var level = new ExtendLine(new LinearFunction(0, 5), profile);
			var angle = new ExtendAngle(rising, level, new PointF(10, 10), new PointF(10, 5), 100, profile);
			var saved = new IExtendProfileResult[] { rising, level, angle };
			// Lines first, as the persister orders its restorers: the angle finds them by their ids.
			XmlElement[] elements;
			var restored = SaveAndRestore(saved, data, out elements, ExtendLine.DprRestorer, ExtendAngle.DprRestorer);

			var restoredAngle = Assert.IsType<ExtendAngle>(restored[2]);
			Assert.Same(restored[0], restoredAngle.Line1);
			Assert.Same(restored[1], restoredAngle.Line2);
			Assert.Equal(5, restoredAngle.Line2.Func.Intercept, 9);
			Assert.Equal(angle.Angle.Value, restoredAngle.Angle.Value, 5);
			var source = restoredAngle.SourceProfile;
			Assert.Equal(new Point(0, 0), source.ProfileLine.Location.Start);
			Assert.Equal(new Point(7, 0), source.ProfileLine.Location.End);
			Assert.Equal(CalibrationUnit.um, source.XYCalibration.Unit);
			Assert.Equal(70, source.AveHeightList[7], 9);
			Assert.False(ExtendLine.DprRestorer.CheckXmlElement(elements[2]));
		}
	}
}
