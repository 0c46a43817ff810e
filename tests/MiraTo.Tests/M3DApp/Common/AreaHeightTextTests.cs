/*
 * Checks that area-height results get numbered text labels. A combined text collection ties two
 * label collections and two text groups to one result collection. In 2D-only form mode only the 2D
 * group is enabled. Adding results creates labels whose position follows the part of each area
 * that the XY clipping leaves visible.
 */
using System.Drawing;
using System.Linq;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.AreaHeight;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp;
using MiraTo.M3DApp.AreaHeight;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DUI;
using Xunit;

namespace MiraTo.Tests.M3DApp.Common
{
	public class AreaHeightTextTests
	{
		[Fact]
		public void AreaResultsGetANumberedLabelAtTheCentreOfTheirVisibleArea()
		{
			var data = new D3ViewerData(new Size(10, 10));
			data.ModelData.HeightData.SetHeight(50, 4, 4);
			var analyzer = new AreaHeightAnalyzer(data);
			analyzer.SetCalibration(new Calibration(1, CalibrationUnit.nm));
			var whole = analyzer.Analyze(new RectangleRoi(0, 0, 9, 9));
			// Clipped to the columns 0..3, the second area's label sits in the visible part.
			data.ApplicationData.ClippingData.SetXYClipping(new Point(0, 0), new Point(3, 9));
			// This area spans columns 2..7, but only columns 2..3 survive the clipping.
			var clipped = analyzer.Analyze(new RectangleRoi(2, 2, 6, 6));

			var results = new ResultCollection();
			var d3Side = new MeasurementResultD2LabelCollection(results);
			var d2Side = new MeasurementResultD2LabelCollection(results);
			var d3Group = new AreaHeightResultTextGroup<AreaHeightResultD2Label>();
			var d2Group = new AreaHeightResultTextGroup<AreaHeightResultD2Label>();
			var texts = new ComplexedMeasurementResultTextCollection(d3Side, d2Side, d3Group, d2Group);
			// In ShowD2 mode turning text groups on enables only the 2D group.
			texts.Initialize(D3DocumentFormMode.ShowD2);
			texts.TextGroupEnabled = true;
			Assert.False(d3Group.Enabled);
			Assert.True(d2Group.Enabled);

			results.Add(whole);
			results.Add(clipped);
			// Each added result gets one label on the 2D side, in the order the results were
			// added.
			var labels = d2Side.Texts.Cast<AreaHeightResultD2Label>().ToArray();
			Assert.Equal(2, labels.Length);
			foreach (var label in labels)
			{
				label.UpdateText();
			}
			// UpdateText gives each label its number in brackets, so the first result reads "[1]".
			Assert.Equal("[1]", labels[0].Text);
			Assert.Equal("[2]", labels[1].Text);
			// The whole 0..9 area is labelled at (4, 4). The clipped one is labelled at x 3,
			// inside its visible columns, not at the middle of its whole rectangle.
			Assert.Equal(new Point(4, 4), labels[0].D2LabelModel.D2Model.Location);
			Assert.Equal(new Point(3, 5), labels[1].D2LabelModel.D2Model.Location);

			// Uninitialize turns the 2D group off again.
			texts.Uninitialize();
			Assert.False(d2Group.Enabled);
		}
	}
}
