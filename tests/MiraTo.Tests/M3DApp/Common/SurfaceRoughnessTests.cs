/*
 * Checks surface-roughness parts: the validator for the S and L filter values, the drawing
 * settings read from the stored area-drawing colours, and the numbered label placed for a result
 * on the 2D side.
 */
using System.Drawing;
using System.Linq;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement.SurfaceRoughness;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DUI;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.SurfaceRoughness;
using Xunit;

namespace MiraTo.Tests.M3DApp.Common
{
	public class SurfaceRoughnessTests
	{
		[Theory]
		[InlineData(double.NaN, double.NaN, true)]
		[InlineData(2500, double.NaN, true)]
		[InlineData(2500, 800000, true)]
		[InlineData(0, 800000, true)]
		[InlineData(800000, 800000, false)]
		[InlineData(2500000, 800000, false)]
		[InlineData(3000, 800000, false)]
		public void FilterValuesMustBeOfferedAndKeepABandBetweenThem(double sFilter, double lFilter, bool valid)
		{
			// Only the listed values are offered. NaN (and 0 for S) passes as no value, and 3000
			// fails as not offered. When both are given, S must be below L, so 800000 against
			// 800000 fails, and so does 2500000 against 800000.
			var validator = new SurfaceRoughnessFilterValueValidator(null, new double[] { 2500, 800000, 2500000 });
			string message = null;
			Assert.Equal(valid, validator.Validate(new RectangleRoi(0, 0, 50, 50), sFilter, lFilter, ref message));
			// A message is written exactly when validation fails.
			Assert.Equal(valid, message == null);
		}

		[Fact]
		public void DrawingSettingsAreTheStoredAreaDrawingValues()
		{
			var stored = new SettingsWrapper();
			stored.AreaHeight_ResultBackColor = Color.FromArgb(80, 1, 2, 3);
			stored.AreaHeight_ResultLineColor = Color.Red;
			stored.AreaHeight_ResultLineWidth = 3;
			stored.AreaHeight_SelectedBackColor = Color.FromArgb(90, 4, 5, 6);
			stored.AreaHeight_SelectedLineColor = Color.Blue;
			stored.AreaHeight_SelectedLineWidth = 5;

			var setting = new SurfaceRoughnessSetting();
			// The roughness settings read the AreaHeight_ keys, so both modes draw areas alike.
			setting.Reload(stored);
			Assert.Equal(Color.FromArgb(80, 1, 2, 3), setting.ResultAreaDrawing.BackColor);
			Assert.Equal(Color.Red, setting.ResultAreaDrawing.LineColor);
			Assert.Equal(3, setting.ResultAreaDrawing.LineWidth);
			Assert.Equal(Color.FromArgb(90, 4, 5, 6), setting.SelectedAreaDrawing.BackColor);
			Assert.Equal(Color.Blue, setting.SelectedAreaDrawing.LineColor);
			Assert.Equal(5, setting.SelectedAreaDrawing.LineWidth);
		}
	

		[Fact]
		public void ResultsGetANumberedLabelAtTheCentreOfTheirRegion()
		{
			var analyzer = new SurfaceRoughnessAnalyzer(new D3ViewerData(new Size(40, 40)));
			var results = new ResultCollection();
			var d3Side = new MeasurementResultD2LabelCollection(results);
			var d2Side = new MeasurementResultD2LabelCollection(results);
			var texts = new ComplexedMeasurementResultTextCollection(d3Side, d2Side,
				new SurfaceRoughnessResultTextGroup<SurfaceRoughnessResultD2Label>(), new SurfaceRoughnessResultTextGroup<SurfaceRoughnessResultD2Label>());
			// Text groups are created for both views, and the labels read back are those on the 2D
			// side.
			texts.Initialize(D3DocumentFormMode.ShowD3D2);
			texts.TextGroupEnabled = true;

			// The region spans x 10..30 and y 4..34, and its label sits at the centre: 10 + 20 / 2
			// = 20 and 4 + 30 / 2 = 19.
			results.Add(analyzer.CalculateFilter(new RectangleRoi(10, 4, 20, 30), 2500, 800000));
			var label = d2Side.Texts.Cast<SurfaceRoughnessResultD2Label>().Single();
			label.UpdateText();
			Assert.Equal("[1]", label.Text);
			Assert.Equal(new Point(20, 19), label.D2LabelModel.D2Model.Location);
		}
}
}
