using System;
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.SimpleProfile;
using MiraTo.M3DApp.SimpleProfile.ProfileChart;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Profile;
using Xunit;

namespace MiraTo.Tests
{
	public class SimpleProfileChartTests
	{
		private static SimpleProfileLine Line(params int[] heights) => SimpleProfileTests.Line(heights);

		[Fact]
		public void ChartShowsTheCurrentAndHistoryLinesInTheDocumentUnitsAndFitsItsRangeToThem()
		{
			// The document shows XY in μm and heights in nm.
			var data = new D3ViewerData(new Size(4, 4));
			data.ModelData.CalibrationUnit = D3ViewerCalibrationUnit.um;
			data.ModelData.GCalibrationUnit = D3ViewerCalibrationUnit.nm;
			var document = D3MeasurementDocument.FromData(data, new ApplicationSetting(), null);
			using (var control = new M3DChartControl { Size = new Size(600, 300) })
			{
				Assert.NotEqual(IntPtr.Zero, control.Handle);
				var chart = new ChartControlSet(control, null, null, null, null, null);
				var commands = new ChartMagnificationCommandSet();
				var setting = new SimpleProfileChartSetting();
				setting.Reload(new SettingsWrapper());
				setting.LockRange = false;
				var drawing = new SimpleProfileChartDrawingData();
				var controller = new SimpleProfileChartController(chart, document, drawing, commands, setting);
				controller.Initialize();

				var current = Line(0, 100, 200, 300, 400);
				var history = Line(50, 50, 1000, 50, 50, 50, 50, 50);
				drawing.SetProfilieLines(new SimpleProfileChartDrawingLine(current, false), new[] { new SimpleProfileChartDrawingLine(history, true) });

				Assert.Equal(2, control.Series.Count);
				Assert.Same(current, drawing.CurrentProfileLine.Line);
				// X in μm, heights in nm; the current line is the first series.
				Assert.Equal(4.0, control.Series[0].XValues[4], 9);
				Assert.Equal(400.0, control.Series[0].YValues[4], 9);
				Assert.NotEqual(((Steema.TeeChart.Styles.BaseLine)control.Series[0]).LinePen.Color, ((Steema.TeeChart.Styles.BaseLine)control.Series[1]).LinePen.Color);
				// The range spans the longer line and both lines' heights with a tenth of their span above and below.
				var bounds = controller.DisplayNmBounds;
				Assert.Equal(0, bounds.Left, 6);
				Assert.Equal(7000, bounds.Right, 6);
				Assert.Equal(-100, bounds.Top, 6);
				Assert.Equal(1100, bounds.Bottom, 6);

				// A new profile along the current line is drawn at once and refits the range.
				current.SectionDataNm = Line(0, 2000, 0).SectionDataNm;
				Assert.Equal(3, control.Series[0].Count);
				Assert.Equal(2200, controller.DisplayNmBounds.Bottom, 6);

				// A range set in nm is shown as set.
				controller.DisplayNmBounds = new MiraTo.D2Model.RectangleD(1000, -500, 2000, 1000);
				Assert.Equal(1.0, control.Axes.Bottom.Minimum, 9);
				Assert.Equal(3.0, control.Axes.Bottom.Maximum, 9);
				Assert.Equal(500, controller.DisplayNmBounds.Bottom, 6);

				drawing.Clear();
				Assert.True(drawing.IsEmpty);
				controller.Uninitialize();
				controller.Dispose();
			}
		}
	}
}
