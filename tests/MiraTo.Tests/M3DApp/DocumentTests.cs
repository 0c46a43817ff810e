/*
 * Tests D3MeasurementDocument: opening from data and from a file, Z clipping, base height, Z
 * correction, and result numbering and grouping. Grid() builds a small 4 x 3 height grid with
 * fixed calibrations, and Open() wraps it in a document with default settings. The file tests save
 * that grid to a .tdv file in a temporary folder and read it back through
 * D3MeasurementDocument.Load. One test swaps the loader's static parameter factory creator and
 * restores it. The remaining tests work on events, return values and calibration values of an
 * opened document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common.FileIO;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI.D3View;
using Xunit;

namespace MiraTo.Tests
{
	public class DocumentTests
	{
		/// <summary>
		/// Heights 100 * x + 10 * y + 50 on a 4 x 3 grid (50 .. 370), XY 0.5 um a pixel, Z 0.01 um a
		/// step above an offset of 1 um.
		/// </summary>
		static D3ViewerData Grid()
		{
			var data = new D3ViewerData(new Size(4, 3));
			for (int y = 0; y < 3; y++)
				for (int x = 0; x < 4; x++)
					data.ModelData.HeightData.SetHeight(100 * x + 10 * y + 50, x, y);
			// Z reads as 0.01 × step + 1.0 um, so step 50 is 1.5 um and step 370 is 4.7 um. XY is
			// 0.5 um a pixel.
			data.ModelData.SetAllCalibration(0.5, D3ViewerCalibrationUnit.um, 0.01, 1.0, D3ViewerCalibrationUnit.um);
			return data;
		}

		static D3MeasurementDocument Open()
		{
			// A new ApplicationSetting on each call keeps any test from seeing settings that
			// another test changed.
			return D3MeasurementDocument.FromData(Grid(), new ApplicationSetting(), null);
		}

		[Fact]
		public void AnOpenedGridTakesItsCalibrationsAndShowsOnlyItsHeightRange()
		{
			var doc = Open();
			Assert.Equal(0.5, doc.Calibration.Slope);
			Assert.Equal(CalibrationUnit.um, doc.GCalibration.Unit);
			// The default Z clipping fits the range to the heights the data has.
			Assert.True(doc.Data.ApplicationData.ClippingData.ClipZ);
			Assert.Equal(50, doc.Data.ApplicationData.ClippingData.MinZ);
			Assert.Equal(370, doc.Data.ApplicationData.ClippingData.MaxZ);
			// The Z axis range is in calibrated units: 50 × 0.01 + 1.0 = 1.5 and 370 × 0.01 + 1.0
			// = 4.7.
			Assert.Equal(1.5m, doc.ZAxisRangeBottom);
			Assert.Equal(4.7m, doc.ZAxisRangeTop);
			Assert.Equal(ResolutionIndex.High, doc.D3Resolution);
			// High resolution keeps the full 4 x 3 grid for the 3D view.
			Assert.Equal(new Size(4, 3), doc.Data.ApplicationData.D3ViewResolution.GetResolution(new Size(4, 3)));
		}

		[Fact]
		public void AFileIsOpenedThroughTheReaderOfItsType()
		{
			// A folder named by a new GUID keeps repeated or parallel runs from sharing a file.
			// The finally block deletes it with its content even when an assertion fails.
			string dir = Path.Combine(Path.GetTempPath(), "p4core-doc-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				string fileName = Path.Combine(dir, "grid.tdv");
				// The persister is chosen from the file name, so the .tdv extension picks the
				// writer used here.
				FilePersisterFactory.GetInstance(fileName).Save(fileName, Grid());

				var doc = D3MeasurementDocument.Load(fileName, new ApplicationSetting(), new Size(64, 64), 64, null);

				Assert.Equal("grid.tdv", doc.DisplayName);
				Assert.Equal(new Size(4, 3), doc.Data.ModelData.ImageSize);
				// (2, 1) holds 100 × 2 + 10 × 1 + 50 = 260, so the height survives the round trip.
				Assert.Equal(260, doc.Data.ModelData.HeightData.GetHeight(2, 1));
				Assert.Equal(0.01, doc.GCalibration.Slope, 9);
				doc.Dispose();
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		/// <summary>Gives no load condition, as when the file's condition dialog is cancelled.</summary>
		private class CancelledConditions : IFileLoadParameterFactoryCreator, IFileLoadParameterFactory
		{
			/// <summary>
			/// Returning itself lets one object act as both creator and factory, and every
			/// parameter method gives null.
			/// </summary>
			public IFileLoadParameterFactory Create(string fileName) => this;
			public IFileLoadParameter CreateFileLoadParameter(IFileLoadSetting setting, ApplicationSetting appSetting, Size d2ImageSize, int d3TextureImageSize) => null;
			public ID3ViewerDataCreateParameter CreateD3ViewerDataCreateParameter(ID3FileData fileData, IFileLoadSetting setting, ApplicationSetting appSetting, Size d2ImageSize, int d3TextureImageSize) => null;
			public ID3FileDataLoadParameter CreateD3FileDataLoadParameter(IFileLoadSetting setting) => null;
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void AFileLeftUnreadLeavesTheSettingsAlone(bool cancelled)
		{
			string dir = Path.Combine(Path.GetTempPath(), "p4core-doc-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			// The loader's creator is static state, so the current one is kept here and put back
			// in finally for the tests that run later.
			var creator = D3FileLoader.ParameterFactoryCreator;
			try
			{
				string fileName = Path.Combine(dir, "grid.tdv");
				var setting = new ApplicationSetting();
				if (cancelled)
				{
					FilePersisterFactory.GetInstance(fileName).Save(fileName, Grid());
					D3FileLoader.SetFileLoadParameterFactorCreator(new CancelledConditions());
					// With no load parameter, Load returns null instead of throwing.
					Assert.Null(D3MeasurementDocument.Load(fileName, setting, new Size(64, 64), 64, null));
				}
				else
				{
					// A file of its type's name that its reader refuses.
					File.WriteAllBytes(fileName, new byte[64]);
					// ThrowsAny accepts any exception type the reader raises.
					Assert.ThrowsAny<Exception>(() => D3MeasurementDocument.Load(fileName, setting, new Size(64, 64), 64, null));
				}

				// The discarded document no longer answers a later setting change.
				setting.D3View.AxisLabelFont = SystemFonts.DefaultFont;
			}
			finally
			{
				D3FileLoader.SetFileLoadParameterFactorCreator(creator);
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void ARangeIsClippedOnceAndReleasedOnce()
		{
			var doc = Open();
			int changed = 0;
			doc.ZAxisRangeChanged += (s, e) => changed++;

			// 2.0 and 3.0 um map back to steps (2.0 − 1.0) / 0.01 = 100 and (3.0 − 1.0) / 0.01 =
			// 200.
			Assert.True(doc.ClipZAxisRange(2.0m, 3.0m));
			Assert.Equal(100, doc.Data.ApplicationData.ClippingData.MinZ);
			Assert.Equal(200, doc.Data.ApplicationData.ClippingData.MaxZ);
			// Repeating the same range returns false and raises no ZAxisRangeChanged, so the
			// counter stays at 1.
			Assert.False(doc.ClipZAxisRange(2.0m, 3.0m));
			Assert.Equal(1, changed);

			// Reset turns Z clipping off instead of restoring the 50..370 default. A second reset
			// then has nothing to undo and returns false.
			Assert.True(doc.ResetZAxisRange());
			Assert.False(doc.Data.ApplicationData.ClippingData.ClipZ);
			Assert.False(doc.ResetZAxisRange());
		}

		[Fact]
		public void ABaseHeightMovesTheZOriginAndTellsBeforeAndAfter()
		{
			var doc = Open();
			var calls = new List<string>();
			doc.CalibrationChanging += (s, e) => calls.Add("changing");
			doc.CalibrationChanged += (s, e) =>
			{
				calls.Add("changed");
				Assert.Equal(1.0, e.OldZCalibration.Intercept, 9);
				Assert.Equal(-2.0, e.NewZCalibration.Intercept, 9);
			};

			// Step 200 becomes zero: the intercept moves to 0 − 200 × 0.01 = −2.0 um, and the
			// model data's offset follows it.
			doc.SetBaseHeight(200);

			Assert.Equal(new[] { "changing", "changed" }, calls);
			Assert.Equal(0.0, doc.GCalibration.GetCalibValue(200), 9);
			Assert.Equal(-2.0, doc.Data.ModelData.Offset, 9);
		}

		[Fact]
		public void AZCorrectionScalesTheOriginalCalibrationAndDoesNotAddUp()
		{
			var doc = Open();
			// Each correction scales the loaded calibration, not the current one. After both calls
			// the slope is 0.01 × 2 = 0.02 and the intercept 1.0 × 2 = 2.0, not 0.04 and 4.0.
			doc.CorrectGCalibration(2.0);
			doc.CorrectGCalibration(2.0);
			Assert.Equal(0.02, doc.GCalibration.Slope, 9);
			Assert.Equal(2.0, doc.GCalibration.Intercept, 9);

			// A calibration set from outside is no longer an original to scale from.
			Assert.False(doc.SetGCalibration(doc.GCalibration));
			Assert.True(doc.SetGCalibration(new Calibration(0.1, CalibrationUnit.um)));
			doc.CorrectGCalibration(3.0);
			// After an outside calibration is set, the factor 3.0 leaves the slope at 0.1 instead
			// of making it 0.3.
			Assert.Equal(0.1, doc.GCalibration.Slope, 9);
		}

		[Fact]
		public void ResultsAreNumberedByPositionGroupedOnRequestAndHeldOnce()
		{
			var doc = Open();
			var results = doc.Results;
			// Measures row 0 at the given column with the document's own calibrations and
			// coordinate system, giving heights 50, 150 and 250.
			PointHeightResult Point(int x) =>
				new PointHeightResult(doc.Data.ModelData.HeightData.GetHeight(x, 0), new Point(x, 0), doc.GCalibration, doc.Calibration, doc.XYCoordinate);
			var a = Point(0);
			var b = Point(1);
			var c = Point(2);

			Assert.True(results.Add(a));
			// A result already held is refused.
			Assert.False(results.Add(a));
			results.AddByNewGroup(b);
			results.AddByGroup(c);
			// Numbers follow insertion order from 1 whatever the grouping. b starts a group and c
			// joins it, while a belongs to no group.
			Assert.Equal(new[] { 1, 2, 3 }, new[] { results.GetNumber(a), results.GetNumber(b), results.GetNumber(c) });
			Assert.Equal(new[] { b, c }, results.GetSameGroup(c));
			Assert.Empty(results.GetSameGroup(a));

			results.SelectedResult = a;
			results.Remove(a);
			// Removing the selected result clears the selection. The removed result gets number 0,
			// and c moves up from 3 to 2.
			Assert.Null(results.SelectedResult);
			Assert.Equal(0, results.GetNumber(a));
			Assert.Equal(2, results.GetNumber(c));
		}
	}
}
