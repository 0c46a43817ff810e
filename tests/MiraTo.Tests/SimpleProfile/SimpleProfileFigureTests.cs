/*
 * Checks the simple-profile figure layer through what it does: how the drawing-figure collection
 * batches its change notices, how line cursors take colour changes, and how a roughness curve is
 * drawn on a real chart and then picked. The chart test needs a created window handle, and it
 * draws into an off-screen bitmap so that the chart's AfterDraw handler runs. It then reads back
 * what the drawer recorded.
 */
using System;
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.M3DApp.SimpleProfile.Measurement;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureSelector;
using MiraTo.M3DApp.SimpleProfile.ProfileLine.Figure;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Profile;
using Xunit;

namespace MiraTo.Tests
{
	public class SimpleProfileFigureTests
	{
		[Fact]
		public void NestedUpdatesOfTheDrawingFiguresEndInOneChangedNotice()
		{
			var figures = new SimpleProfileDrawingFigureCollection();
			int changed = 0, figuresChanged = 0;
			figures.Changed += (s, e) => changed++;
			figures.FiguresChanged += (s, e) => figuresChanged++;
			var a = new SimpleProfileHorizontalSegment();
			var b = new SimpleProfileHorizontalSegment();

			using (figures.BeginUpdate())
			{
				using (figures.BeginUpdate())
				{
					// Both figures are added inside the inner lock, so no notice can go out until
					// the outer lock closes.
					figures.AddFigure(true, a, b);
				}
				// Closing the nested lock does not end the batch.
				figures.RemoveFigure(a);
				// The add and the remove are both held back while the outer lock is still open.
				Assert.Equal(0, changed);
			}
			// Disposing the outer lock sends one Changed and one FiguresChanged, which cover the
			// add and the remove together.
			Assert.Equal(1, changed);
			Assert.Equal(1, figuresChanged);
			Assert.Equal(new ISimpleProfileFigure[] { b }, figures.Figures);
			Assert.True(figures.IsEditing(b));

			// Outside a batch every change is told at once; clearing an empty list tells nothing.
			figures.Clear();
			figures.Clear();
			Assert.Equal(2, changed);
		}

		[Fact]
		public void StartAndEndCursorsStayWhiteWhileOthersTakeTheirColour()
		{
			var start = new SimpleProfileLineHorizontalCursor();
			start.Initialize(new SimpleProfileHeightHorizontalSegment(), SimpleProfileLineCursorType.Start);
			var fixedCursor = new SimpleProfileLineHorizontalCursor();
			fixedCursor.Initialize(new SimpleProfileHeightHorizontalSegment(), SimpleProfileLineCursorType.Fixed);
			int colorChanged = 0;
			start.ColorChanged += (s, e) => colorChanged++;
			fixedCursor.ColorChanged += (s, e) => colorChanged++;

			// The Start cursor ignores the new colour, so this line raises no ColorChanged.
			start.Color = Color.Red;
			fixedCursor.Color = Color.Red;
			// Setting the same colour a second time raises nothing, so only the first Red on the
			// fixed cursor counts and colorChanged ends at 1.
			fixedCursor.Color = Color.Red;

			Assert.Equal(Color.White, start.Color);
			Assert.Equal(Color.Red, fixedCursor.Color);
			Assert.Equal(1, colorChanged);
			// A cursor is bound to its figure once only.
			Assert.Throws<System.InvalidOperationException>(() => fixedCursor.Initialize(new SimpleProfileHeightHorizontalSegment(), SimpleProfileLineCursorType.Fixed));
		}

		[Fact]
		public void ACurveZoomedInBetweenTwoOfItsPointsIsDrawnAndPickedAndAnEmptyOneIsSkipped()
		{
			using (var control = new M3DChartControl { Size = new Size(600, 300) })
			{
				Assert.NotEqual(IntPtr.Zero, control.Handle);
				var chart = new ChartControlSet(control, null, null, null, null, null);
				// The view shows x 3..4 only: the roughness curve runs from x 2 straight to x 10 across it.
				control.Axes.Bottom.Automatic = false;
				control.Axes.Bottom.Minimum = 3;
				control.Axes.Bottom.Maximum = 4;
				control.Axes.Left.Automatic = false;
				control.Axes.Left.Minimum = -10;
				control.Axes.Left.Maximum = 10;
				var curve = new SimpleProfileRoughnessCurve();
				// The points sit at x 0, 1, 2 and 10. Only the segment from 2 to 10 crosses the
				// visible range 3..4, which gives the two drawing points checked below.
				curve.SetValues(new double[] { 0, 1, 2, 10 }, new double[] { 0, 0, 0, 0 });
				var empty = new SimpleProfileRoughnessCurve();
				empty.SetValues(new double[0], new double[0]);
				var drawer = new SimpleProfileRoughnessCurveDrawer(new SimpleProfileFigureEditingMarkDrawer()) { Figure = curve };
				var emptyDrawer = new SimpleProfileRoughnessCurveDrawer(new SimpleProfileFigureEditingMarkDrawer()) { Figure = empty };
				Exception error = null;
				// Errors thrown inside the chart's draw event are stored here, so the test can
				// fail on them once drawing is over.
				control.AfterDraw += (s, g) =>
				{
					try
					{
						var pg = new ProfileChartGraphics(chart, g) { XAxisUnit = CalibrationUnit.Pixel, YAxisUnit = CalibrationUnit.Pixel };
						drawer.Draw(pg);
						emptyDrawer.Draw(pg);
					}
					catch (Exception e)
					{
						error = e;
					}
				};
				using (var image = new Bitmap(600, 300))
				using (var g = Graphics.FromImage(image))
				{
					// Drawing into the bitmap fires AfterDraw, which runs both drawers once.
					control.Draw(g);
				}

				Assert.Null(error);
				// The segment from x 2 to x 10 is drawn, and a click on it picks the curve.
				Assert.Equal(2, drawer.DrawingPoints.Length);
				// A curve with no values leaves DrawingPoints null, not an empty array.
				Assert.Null(emptyDrawer.DrawingPoints);
				var selector = new SimpleProfileFigureSelectorDispatcher().Dispatch(curve);
				Assert.IsType<SimpleProfileCurveSelector>(selector);
				selector.Chart = chart;
				// x 3.5 at height 0 lies on the visible part of the 2..10 segment. It is turned
				// into pixels through the same axes the drawer used.
				var onCurve = new Point(control.Axes.Bottom.CalcXPosValue(3.5), control.Axes.Left.CalcYPosValue(0));
				Assert.True(selector.IsNear(drawer, onCurve));
			}
		}
	}
}
