using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Angle;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Circle;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Height;
using MiraTo.D3Measurement.SimpleProfile.Measurement.StepHigh;
using MiraTo.M3DApp.SimpleProfile.Measurement;
using MiraTo.M3DApp.SimpleProfile.Measurement.Angle;
using MiraTo.M3DApp.SimpleProfile.Measurement.Circle;
using MiraTo.M3DApp.SimpleProfile.Measurement.Height;
using MiraTo.M3DApp.SimpleProfile.Measurement.StepHigh;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.SimpleProfile;
using Xunit;

namespace MiraTo.Tests
{
	/// <summary>
	/// The simple-profile measures as the chart drives them: clicks on a laid-out chart (X axis in μm,
	/// heights in nm) go to the active figure builder, and the measure reports its result.
	/// </summary>
	public class SimpleProfileMeasureTests
	{
		private sealed class ChartRig : IDisposable
		{
			public readonly M3DChartControl Control = new M3DChartControl();
			public readonly ChartControlSet Chart;
			public readonly SimpleProfileDrawingFigureCollection Figures = new SimpleProfileDrawingFigureCollection();
			public readonly SimpleProfileFigureBuilder Builder = new SimpleProfileFigureBuilder();
			public readonly SimpleProfileFigureEditorCollection Editors = new SimpleProfileFigureEditorCollection();

			public ChartRig()
			{
				Chart = new ChartControlSet(Control, null, null, null, null, null);
				Control.Axes.Bottom.Automatic = false;
				Control.Axes.Bottom.Minimum = 0;
				Control.Axes.Bottom.Maximum = 12;
				Control.Axes.Left.Automatic = false;
				Control.Axes.Left.Minimum = -1000;
				Control.Axes.Left.Maximum = 6000;
				Control.Size = new Size(800, 400);
				// The measures queue their redraws on the chart's window.
				Assert.NotEqual(IntPtr.Zero, Control.Handle);
			}

			/// <summary>A left click at <paramref name="xNm"/>, at the height <paramref name="yNm"/>.</summary>
			public void Click(double xNm, double yNm = 0)
			{
				var e = At(xNm, yNm);
				var builder = Builder.ActiveBuilder;
				Assert.True(builder.MouseDown(this, e));
				Assert.True(builder.MouseUp(this, e));
			}

			/// <summary>A left-button mouse event at <paramref name="xNm"/>, at the height <paramref name="yNm"/>.</summary>
			public SimpleProfileChartMouseEventArgs At(double xNm, double yNm = 0)
			{
				int x = Control.Axes.Bottom.CalcXPosValue(xNm / 1000);
				int y = Control.Axes.Left.CalcYPosValue(yNm);
				return new SimpleProfileChartMouseEventArgs(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0), CalibrationUnit.um, CalibrationUnit.nm, Chart);
			}

			public void Dispose()
			{
				Control.Dispose();
			}
		}

		/// <summary>A line with samples 1 μm apart and heights in nm.</summary>
		private static SimpleProfileLine Line(params int[] heights) => SimpleProfileTests.Line(heights);

		[Fact]
		public void MaxMinHeightIsTakenBetweenTwoClickedLinesInEitherOrder()
		{
			using (var rig = new ChartRig())
			{
				var line = Line(0, 4000, 1000, 3000, 200, 2500, 5000, 0);
				var commands = new SimpleProfileHeightCommandSet();
				var measure = new SimpleProfileHeightMeasure(commands, rig.Chart, rig.Figures, rig.Builder, rig.Editors)
				{
					Method = SimpleProfileHeightMeasure.MeasurementMethod.MaxMin,
					ProfileLine = line,
				};
				var results = new System.Collections.Generic.List<SimpleProfileMeasuredEventArgs>();
				measure.Measured += (s, e) => results.Add(e);
				measure.Initialize();

				// The second line is placed left of the first; clicks snap to the nearest sample.
				rig.Click(5100);
				rig.Click(1900);

				var result = Assert.IsType<SimpleProfileMaxMinHeightResult>(Assert.Single(results).Result);
				Assert.Same(line, result.ProfileLine);
				// Samples 2..5 (1000, 3000, 200, 2500): highest minus lowest.
				Assert.Equal(2800, result.Height.Value, 6);
				// The measuring segment stands midway between the lines.
				Assert.Equal(3500, result.MeasurementSegment.X, 6);
				Assert.Same(result.Height, Assert.Single(Assert.Single(results[0].Labels).MeasurementItems));

				// The measure starts again at once: two more clicks give a second result.
				rig.Click(0);
				rig.Click(7000);
				Assert.Equal(2, results.Count);
				Assert.Equal(5000, ((SimpleProfileHeightResult)results[1].Result).Height.Value, 6);
				measure.Uninitialize();
				Assert.Null(rig.Builder.ActiveBuilder);
			}
		}

		[Fact]
		public void AMaxMinLineDraggedToAnotherSampleMeasuresFromThere()
		{
			using (var rig = new ChartRig())
			{
				var measure = new SimpleProfileHeightMeasure(new SimpleProfileHeightCommandSet(), rig.Chart, rig.Figures, rig.Builder, rig.Editors)
				{
					Method = SimpleProfileHeightMeasure.MeasurementMethod.MaxMin,
					ProfileLine = Line(0, 4000, 1000, 3000, 200, 2500, 5000, 0),
				};
				SimpleProfileMeasuredEventArgs measured = null;
				measure.Measured += (s, e) => measured = e;
				measure.Initialize();

				// The first line, placed at sample 5, is dragged to sample 1 before the second goes
				// to sample 4.
				rig.Click(5100);
				var editor = Assert.Single(rig.Editors);
				Assert.True(editor.MouseDown(rig, rig.At(5000)));
				Assert.True(editor.MouseMove(rig, rig.At(1100)));
				Assert.True(editor.MouseUp(rig, rig.At(1100)));
				rig.Click(3900);

				// Samples 1..4: 4000, 1000, 3000, 200.
				var result = Assert.IsType<SimpleProfileMaxMinHeightResult>(measured.Result);
				Assert.Equal(3800, result.Height.Value, 6);
				Assert.Equal(2500, result.MeasurementSegment.X, 6);
			}
		}

		[Fact]
		public void DefaultHeightIsTakenBetweenTheTwoClickedPoints()
		{
			using (var rig = new ChartRig())
			{
				var line = Line(0, 4000, 1000, 3000, 200, 2500, 5000, 0);
				// Free method with two-point follow on, as the height command set starts.
				var measure = new SimpleProfileHeightMeasure(new SimpleProfileHeightCommandSet(), rig.Chart, rig.Figures, rig.Builder, rig.Editors) { ProfileLine = line };
				SimpleProfileMeasuredEventArgs measured = null;
				measure.Measured += (s, e) => measured = e;
				measure.Initialize();

				// Each click snaps to the nearest sample: 1 (4000) and 5 (2500).
				rig.Click(5100);
				rig.Click(900);

				var result = Assert.IsType<SimpleProfile2PointsHeightResult>(measured.Result);
				Assert.Equal(1500, result.Height.Value, 6);
				Assert.Equal(3000, result.MeasurementSegment.X, 6);
			}
		}

		[Theory]
		[InlineData(5000, 2000, 45)]
		[InlineData(200, 3000, 135)]
		public void TwoPointAngleIsMeasuredOnTheSideOfTheClickedArcPoint(double arcXNm, double arcYNm, double degrees)
		{
			using (var rig = new ChartRig())
			{
				var commands = new SimpleProfileAngleCommandSet();
				var buttons = new[] { new RadioButton { Checked = true }, new RadioButton() };
				commands.MethodCommand.AddControl(buttons, SimpleProfileAngleMethodIndex.Point2, SimpleProfileAngleMethodIndex.Point3);
				var measure = new SimpleProfileAngleMeasure(commands, rig.Chart, rig.Figures, rig.Builder, rig.Editors)
				{
					ProfileLine = Line(0, 1000, 2000, 3000, 3000, 3000),
				};
				SimpleProfileMeasuredEventArgs measured = null;
				measure.Measured += (s, e) => measured = e;
				measure.Initialize();

				// A 45° slope from (1, 1000) to (3, 3000) against the horizontal through the first point;
				// the third click picks the side of the arc.
				rig.Click(1100);
				rig.Click(2900);
				Assert.Null(measured);
				rig.Click(arcXNm, arcYNm);

				var result = Assert.IsAssignableFrom<SimpleProfileAngleResult>(measured.Result);
				Assert.Equal(degrees * Math.PI / 180, result.Angle.Value, 6);
			}
		}

		[Fact]
		public void TwoLineCircleFitsTheArcBetweenTheLines()
		{
			using (var rig = new ChartRig())
			{
				// An arc of radius 20 μm centred at 6 μm, its top at 5 μm height.
				var heights = Enumerable.Range(0, 13).Select(i => (int)Math.Round(1000 * (Math.Sqrt(20.0 * 20 - (i - 6) * (i - 6)) - 15))).ToArray();
				var commands = new SimpleProfileCircleCommandSet();
				var buttons = new[] { new RadioButton { Checked = true }, new RadioButton() };
				commands.MethodCommand.AddControl(buttons, SimpleProfileCircleMethodIndex.Point2, SimpleProfileCircleMethodIndex.Point3);
				var measure = new SimpleProfileCircleMeasure(commands, rig.Chart, rig.Figures, rig.Builder, rig.Editors) { ProfileLine = Line(heights) };
				SimpleProfileMeasuredEventArgs measured = null;
				measure.Measured += (s, e) => measured = e;
				measure.Initialize();

				rig.Click(1000);
				rig.Click(11000);

				var result = Assert.IsType<SimpleProfileApproxCircleResult>(measured.Result);
				Assert.InRange(result.Radius.Value, 19900, 20100);
				Assert.InRange(result.Circle.Circle.Center.X, 5900, 6100);
				Assert.Same(result.Radius, Assert.Single(Assert.Single(measured.Labels).MeasurementItems));
			}
		}

		[Fact]
		public void AreaStepHighMeasuresTheMeasuredSectionAgainstTheBaseSection()
		{
			using (var rig = new ChartRig())
			{
				var commands = new SimpleProfileStepHighCommandSet();
				var buttons = new[] { new RadioButton { Checked = true }, new RadioButton() };
				commands.MethodCommand.AddControl(buttons, SimpleProfileStepHighMethodIndex.Area2, SimpleProfileStepHighMethodIndex.AreaAndPoint);
				var measure = new SimpleProfileStepHighMeasure(commands, rig.Chart, rig.Figures, rig.Builder, rig.Editors)
				{
					ProfileLine = Line(100, 100, 100, 100, 900, 4000, 4000, 4200, 4200, 4000),
				};
				SimpleProfileMeasuredEventArgs measured = null;
				int measuring = 0;
				measure.Measuring += (s, e) => measuring++;
				measure.Measured += (s, e) => measured = e;
				measure.Initialize();

				// Base section over samples 0..3, then the measured section over samples 5..9.
				rig.Click(0);
				rig.Click(3000);
				Assert.Null(measured);
				rig.Click(5000);
				rig.Click(9000);

				var result = Assert.IsType<SimpleProfileAreaStepHighResult>(measured.Result);
				// Mean of 4000, 4000, 4200, 4200, 4000 over the base at 100.
				Assert.Equal(3980, result.StepHigh.Value, 6);
				Assert.Equal(1, measuring);
				Assert.Same(result.StepHigh, Assert.Single(Assert.Single(measured.Labels).MeasurementItems));
			}
		}
	}
}
