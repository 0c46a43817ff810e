using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.PointHeight;
using MiraTo.M3DApp.PointHeightEx.CircleMeasurement;
using MiraTo.M3DApp.PointHeightEx.LineIntersection;
using MiraTo.M3DApp.PointHeightEx.RelativePoint;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI;
using Xunit;

namespace MiraTo.Tests
{
	/// <summary>
	/// The extended point-height modes as the program joins them: a document on an 8x6 height grid
	/// (height 1000·x + 100·y, pixels 0.5 μm apart, origin at the bottom left), its document form showing the 2D view,
	/// and the mode controller with the main form's commands and palettes.
	/// </summary>
	public class PointHeightExTests
	{
		private sealed class Rig : IDisposable
		{
			private readonly IM3DFactory oldFactory = M3DFactory.Instance;
			private readonly Form main;
			public readonly DocumentManager Manager = new DocumentManager();
			public readonly WindowController Windows;
			public readonly DocumentForm DocumentForm = new DocumentForm(new DocumentFormView());
			public readonly ApplicationSetting Setting = new ApplicationSetting();
			public readonly D3MeasurementDocument Document;
			public readonly MeasurementResultTextSet D3Texts;
			public readonly MeasurementResultTextSet D2Texts;
			public readonly IMeasurementResultListController ResultList;

			public Rig(double calibration = 0.5)
			{
				M3DFactory.Initialize(new WindowControllerTests.Factory());
				// The stored settings give the label fonts and drawing styles.
				Setting.Reload();
				Windows = new WindowController(Manager);
				main = (Form)Windows.MainForm;
				var data = new D3ViewerData(new Size(8, 6));
				for (int y = 0; y < 6; y++)
					for (int x = 0; x < 8; x++)
						data.ModelData.HeightData.SetHeight(1000 * x + 100 * y, x, y);
				data.ModelData.Calibration = calibration;
				data.ModelData.CalibrationUnit = D3ViewerCalibrationUnit.um;
				Document = D3MeasurementDocument.FromData(data, Setting, null);
				Document.XYCoordinate = new ImageCoordinateData(ImageOrigin.BottomLeft, new Point(0, 5));
				DocumentForm.Mode = D3DocumentFormMode.ShowD2;
				DocumentForm.SetData(Document.Data);
				// The renderers queue their redraws on the viewers' windows.
				Assert.NotEqual(IntPtr.Zero, DocumentForm.D3ViewerControl.Handle);
				Assert.NotEqual(IntPtr.Zero, DocumentForm.D2ViewerControl.Handle);
				DocumentForm.D2ViewerControl.Size = new Size(320, 240);

				ProfileControllerTests.TextSets(DocumentForm, Document, Setting, new MeasurementResultDrawingData(), out D3Texts, out D2Texts);
				ResultList = M3DFactory.Instance.CreateResultListController(Document, Commands, Manager, Windows, Setting);
			}

			public ICommandSet Commands => Windows.MainForm.CommandSet;

			/// <summary>The pointer moves to the image pixel on the 2D view and clicks there.</summary>
			public void ClickOn2D(int x, int y)
			{
				var operation = DocumentForm.D2ViewerControl.Operation;
				Point screen = DocumentForm.D2ViewerControl.InnerControl.ModelToScreen(new Point(x, y));
				operation.MouseMoveOnModel(this, new D2MouseEventArgs(new MouseEventArgs(MouseButtons.None, 0, screen.X, screen.Y, 0), x, y));
				var e = new D2MouseEventArgs(new MouseEventArgs(MouseButtons.Left, 1, screen.X, screen.Y, 0), x, y);
				operation.MouseDownOnModel(this, e);
				operation.MouseUpOnModel(this, e);
			}

			/// <summary>The point height at (2, 3) is the selected result, and the relative point mode starts from it.</summary>
			public RelativePointController StartRelativePoint(out PointHeightResult basePoint)
			{
				basePoint = new PointHeightResult(Document.Data.ModelData.HeightData.GetHeight(new Point(2, 3)), new Point(2, 3),
					Document.GCalibration, Document.Calibration, Document.XYCoordinate);
				Document.Results.Add(basePoint);
				Document.Results.SelectedResult = basePoint;
				var controller = new RelativePointController(Document, Commands, DocumentForm, ResultList, Manager.ResultCountManager,
					Windows.Palettes.RelativePointControl, new RelativePointState(), Setting, D3Texts, D2Texts);
				controller.Initialize(null);
				return controller;
			}

			public void Dispose()
			{
				DocumentForm.Dispose();
				main.Dispose();
				M3DFactory.Initialize(oldFactory);
			}
		}

		[Fact]
		public void RelativePointIsMeasuredAtTheOffsetFromTheSelectedPointHeight()
		{
			using (var rig = new Rig())
			{
				var document = rig.Document;
				PointHeightResult basePoint;
				var controller = rig.StartRelativePoint(out basePoint);
				var commands = rig.Commands.PointHeightExCommands.RelativePointCommands;

				// 1.5 μm right and 1 μm up (the origin is bottom left): 3 pixels right, 2 rows up.
				commands.RelativePositionXCommand.Value = 1.5m;
				commands.RelativePositionYCommand.Value = 1m;
				rig.Commands.ResultListCommands.AddCommand.PerformClick();

				var result = document.Results.OfType<RelativePointResult>().Single();
				Assert.Same(basePoint, result.BaseMeasurementResult);
				Assert.Equal(new Point(5, 1), result.Point.HeightMeasurementPosition);
				Assert.Equal(5100, result.Point.Value.Value, 6);
				Assert.Equal(2.5, result.Point.LocationX.Value, 6);
				Assert.Equal(2.0, result.Point.LocationY.Value, 6);
				Assert.Equal(1.5, result.RelativePositionX, 6);

				// An offset past the image edge measures nothing, so nothing more can be added.
				commands.RelativePositionXCommand.Value = 3m;
				Assert.False(rig.Commands.ResultListCommands.AddCommand.Enabled);
				controller.Uninitialize();
				controller.Dispose();
			}
		}

		[Fact]
		public void RelativePointAtAWholePixelOffsetThroughAFloatSlopeMeasuresThatPixel()
		{
			// A BIN log's XY calibration is a float: 0.1 μm is 0.100000001490116.
			using (var rig = new Rig(0.1f))
			{
				var document = rig.Document;
				PointHeightResult basePoint;
				var controller = rig.StartRelativePoint(out basePoint);

				// 0.5 μm right is 5 pixels: pixel (7, 3), not the one before it.
				rig.Commands.PointHeightExCommands.RelativePointCommands.RelativePositionXCommand.Value = 0.5m;
				rig.Commands.ResultListCommands.AddCommand.PerformClick();

				var result = document.Results.OfType<RelativePointResult>().Single();
				Assert.Equal(new Point(7, 3), result.Point.HeightMeasurementPosition);
				Assert.Equal(7300, result.Point.Value.Value, 6);
				Assert.Equal(0.7, result.Point.LocationX.Value, 6);
				controller.Uninitialize();
				controller.Dispose();
			}
		}

		[Fact]
		public void CircleThroughThreeClickedPointsMeasuresItsCentreHeight()
		{
			using (var rig = new Rig())
			{
				var document = rig.Document;
				var controller = new CircleController(document, rig.Commands, rig.DocumentForm, rig.ResultList, rig.Manager.ResultCountManager,
					rig.Windows.Palettes.CircleControl, new CircleState(), rig.Setting, rig.D3Texts, rig.D2Texts);
				controller.Initialize(null);

				// Three points on the circle of radius 2 pixels about (4, 3).
				rig.ClickOn2D(2, 3);
				rig.ClickOn2D(6, 3);
				Assert.False(rig.Commands.ResultListCommands.AddCommand.Enabled);
				rig.ClickOn2D(4, 1);
				rig.Commands.ResultListCommands.AddCommand.PerformClick();

				var result = document.Results.OfType<CircleResult>().Single();
				Assert.Equal(4, result.Circle.Center.X, 6);
				Assert.Equal(3, result.Circle.Center.Y, 6);
				// The radius is in the XY unit (0.5 μm a pixel), the height that of the centre pixel.
				Assert.Equal(1.0, result.Radius.Value, 6);
				Assert.Equal(4300, result.PointHeight.Value.Value, 6);
				controller.Uninitialize();
				controller.Dispose();
			}
		}
			[Fact]
		public void CrossingOfTwoClickedSegmentsIsMeasured()
		{
			using (var rig = new Rig())
			{
				var document = rig.Document;
				var controller = new LineIntersectionController(document, rig.Commands, rig.DocumentForm, rig.ResultList, rig.Manager.ResultCountManager,
					rig.Windows.Palettes.LineIntersectionControl, new LineIntersectionState(), rig.Setting, rig.D3Texts, rig.D2Texts);
				controller.Initialize(null);

				// Each segment takes two clicks: its start, then its end.
				rig.ClickOn2D(1, 1);
				rig.ClickOn2D(5, 5);
				rig.ClickOn2D(1, 5);
				Assert.False(rig.Commands.ResultListCommands.AddCommand.Enabled);
				rig.ClickOn2D(5, 1);
				rig.Commands.ResultListCommands.AddCommand.PerformClick();

				var result = document.Results.OfType<LineIntersectionResult>().Single();
				Assert.Equal(3, result.Intersection.Location.X, 6);
				Assert.Equal(3, result.Intersection.Location.Y, 6);
				Assert.Equal(new Point(3, 3), result.Intersection.HeightMeasurementPosition);
				Assert.Equal(3300, result.Intersection.Value.Value, 6);
				// In the coordinate system (origin bottom left, 0.5 μm a pixel) the crossing is at (1.5, 1).
				Assert.Equal(1.5, result.Intersection.LocationX.Value, 6);
				Assert.Equal(1.0, result.Intersection.LocationY.Value, 6);
				controller.Uninitialize();
				controller.Dispose();
			}
		}
			[Fact]
		public void ClickOnTheGridAddsThePointHeightThere()
		{
			using (var rig = new Rig())
			{
				var document = rig.Document;
				var controller = new PointHeightController(document, rig.Commands, rig.DocumentForm, rig.ResultList, rig.Manager.ResultCountManager,
					rig.Windows.Palettes.PointHeightControl, rig.Setting, rig.D3Texts, rig.D2Texts);
				controller.Initialize(null);

				rig.ClickOn2D(6, 2);
				rig.ClickOn2D(1, 4);

				var results = document.Results.OfType<PointHeightResult>().ToArray();
				Assert.Equal(2, results.Length);
				Assert.Equal(new Point(6, 2), results[0].Location);
				Assert.Equal(6200, results[0].Value.Value, 6);
				// 6 pixels right of the origin and 3 rows above it, 0.5 μm a pixel.
				Assert.Equal(3.0, results[0].LocationX.Value, 6);
				Assert.Equal(1.5, results[0].LocationY.Value, 6);
				Assert.Equal(1400, results[1].Value.Value, 6);
				controller.Uninitialize();
				controller.Dispose();
			}
		}
	}
}
