/*
 * Tests the geometry mode on a grid with two raised objects. It covers setting the cutting height,
 * picking a connected region above it, measuring that region, measuring every object at once, and
 * document menu commands that act on the selected region. InGeometryMode builds the grid and
 * passes the geometry controller and its commands to each test. InMode, which
 * AreaHeightControllerTests also calls, builds the main form, document form, document manager and
 * ControllerSet. It then switches to the requested mode, runs the test and removes the document
 * again.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D3Measurement.Geometry;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Geometry;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Geometry;
using Xunit;

namespace MiraTo.Tests
{
	public class GeometryControllerTests
	{
		/// <summary>
		/// An 8 x 4 grid, 2 μm per pixel and 1 nm per height step: a flat ground at 100, a 2 x 2
		/// block at 300 (x 1..2, y 1..2) and a 1 x 2 block at 250 (x 5, y 1..2), put in geometry mode.
		/// </summary>
		private static void InGeometryMode(System.Action<GeometryController, GeometryCommandSet, D3MeasurementDocument, DocumentManager> test)
		{
			var data = new D3ViewerData(new Size(8, 4));
			for (int y = 0; y < 4; y++)
			{
				for (int x = 0; x < 8; x++)
				{
					// The bar at x 5 is kept apart from the block by ground at x 3 and 4. Above
					// any cut between 100 and 250, the two are separate objects.
					bool block = x >= 1 && x <= 2 && y >= 1 && y <= 2;
					bool bar = x == 5 && y >= 1 && y <= 2;
					data.ModelData.HeightData.SetHeight(block ? 300 : bar ? 250 : 100, x, y);
				}
			}
			// XY is 2 um a pixel. Z is 1 nm a step with no offset, so step values read directly as
			// nm.
			data.ModelData.SetAllCalibration(2.0, D3ViewerCalibrationUnit.um, 1.0, 0.0, D3ViewerCalibrationUnit.nm);
			InMode(data, D3MeasurementMode.Geometry, (controllers, commands, document, documentManager) =>
			{
				Assert.Same(controllers.GeometryController, controllers.CurrentController);
				test(controllers.GeometryController, commands.GeometryCommands, document, documentManager);
			});
		}

		/// <summary>
		/// Opens the data as the program joins a document (window, document manager, ControllerSet)
		/// and puts it in the given mode.
		/// </summary>
		internal static void InMode(D3ViewerData data, D3MeasurementMode mode, System.Action<ControllerSet, ICommandSet, D3MeasurementDocument, DocumentManager> test)
		{
			WindowControllerTests.WithMainForm(() =>
			{
				var factory = M3DFactory.Instance;
				var appSetting = factory.CreateApplicationSetting();
				appSetting.Reload();
				var documentManager = new DocumentManager();
				var window = new WindowController(documentManager);
				// The using block disposes the main form only after the document form has been
				// removed from the manager.
				using (var main = (Form)window.MainForm)
				{
					var document = D3MeasurementDocument.FromData(data, appSetting, null);
					var form = ProfileControllerTests.ShowDocumentForm(main, document, D3DocumentFormMode.ShowD3D2);
					var commands = window.MainForm.CommandSet;
					var controllers = new ControllerSet(document, form, commands, documentManager, window, appSetting, factory.CreateApplicationState(), factory);
					// The document is registered with the manager and made current before the mode
					// is set.
					documentManager.AddDocument(document, form, controllers, null);
					documentManager.CurrentForm = form;
					documentManager.SetCurrentMode(mode, null);

					test(controllers, commands, document, documentManager);

					documentManager.Remove(form);
				}
			});
		}

		[Fact]
		public void ARegionAboveTheCutIsMeasuredInTheXYUnit()
		{
			InGeometryMode((geometry, commands, document, documentManager) =>
			{
				geometry.SetCuttingHeight(200);
				// Setting the cut through the controller updates both the track bar and the spin
				// box.
				Assert.Equal(200, (int)commands.CuttingTrackCommand.Value);
				Assert.Equal(200m, commands.CuttingSpinCommand.Value);

				// (2, 2) lies in the 300 block, whose four pixels are joined above the cut. The
				// 250 bar is also above the cut but is not connected to them. (0, 0) is ground at
				// 100, below the cut, so it gives no region.
				var region = geometry.GetRegion(new Point(2, 2));
				Assert.Equal(4, region.Count);
				Assert.Null(geometry.GetRegion(new Point(0, 0)));

				GeometryResult result = geometry.Measure(region);
				// 4 pixels of 2 x 2 μm; 100 nm above the cut each.
				Assert.Equal(16.0, result.Area.Value, 9);
				// Volume sums the height above the cut: 16 um² × 0.1 um (100 nm) = 1.6 um³.
				Assert.Equal(1.6, result.Volume.Value, 9);
				// Pixel columns 1 and 2 average 1.5, and 1.5 × 2 um gives 3.0. Rows 1 and 2 give
				// the same value for Y.
				Assert.Equal(3.0, result.CenterX.Value, 9);
				Assert.Equal(3.0, result.CenterY.Value, 9);
				// The surface area is only checked against the projected area, as a lower bound.
				Assert.True(result.SurfaceArea.Value >= result.Area.Value);
			});
		}

		/// <summary>
		/// Convex at 200 finds the 300 block and the 250 bar, and at 260 only the block. Concave at
		/// 200 finds the ground as one region, because rows 0 and 3 join it around both raised
		/// objects.
		/// </summary>
		[Theory]
		[InlineData(GeometryShapeIndex.Convex, 200, 2)]
		[InlineData(GeometryShapeIndex.Convex, 260, 1)]
		[InlineData(GeometryShapeIndex.Concave, 200, 1)]
		public void MeasureAllAddsOneResultPerObject(GeometryShapeIndex shape, int cut, int objects)
		{
			InGeometryMode((geometry, commands, document, documentManager) =>
			{
				commands.MeasureTypeCommand.SelectedValue = shape;
				geometry.SetCuttingHeight(cut);
				geometry.MeasureAll();

				Assert.Equal(objects, document.Results.OfType<GeometryResult>().Count());
			});
		}

		[Fact]
		public void TheDocumentMenuWorksOnTheSelectedRegion()
		{
			InGeometryMode((geometry, commands, document, documentManager) =>
			{
				geometry.SetCuttingHeight(200);
				// With no region selected the command is disabled.
				Assert.False(commands.DocumentMenuCommands.XYOriginOnCenterCommand.Enabled);
				geometry.Select(new Point(1, 1));
				Assert.True(commands.DocumentMenuCommands.XYOriginOnCenterCommand.Enabled);

				commands.DocumentMenuCommands.XYOriginOnCenterCommand.PerformClick();
				// The block's centre lies at (1.5, 1.5) in pixels, and the origin lands on pixel
				// (2, 2).
				Assert.Equal(new Point(2, 2), document.XYCoordinate.OriginLocation);

				// A profile line through the region switches to the profile mode.
				commands.DocumentMenuCommands.HProfileOnCenterOfGravityCommand.PerformClick();
				Assert.Equal(D3MeasurementMode.Profile, documentManager.CurrentMode);
			});
		}
	}
}
