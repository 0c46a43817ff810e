/*
 * Checks two profile pieces: the XML serializers for a measurement value and a chart label read
 * back what they wrote and refuse attribute text that does not parse, and the cursor controller
 * raises its change events at once, or only once when an update scope ends.
 */
using System.Linq;
using System.Xml;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.FileIO;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.M3DApp.Profile.Extend.Persister;
using MiraTo.M3DApp.Profile.ProfileLineCursors;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Profile;
using Xunit;

namespace MiraTo.Tests
{
	public class ProfilePersisterAndCursorTests
	{
		[Fact]
		public void DprValueAndLabelElementsReadBackWhatWasWrittenAndRejectBadText()
		{
			var doc = new XmlDocument();
			var value = new XmlSerializeElement(doc, "Val");
			MeasurementValueXmlSerializer.Serialize(value, new MeasurementValue(12.345, "μm"));
			var readValue = MeasurementValueXmlSerializer.Deserialize(new XmlSerializeElement(value.XmlElement));
			Assert.Equal(12.345, readValue.Value, 9);
			Assert.Equal("μm", readValue.Unit);

			var label = new XmlSerializeElement(doc, "Label");
			MeasurementValueLabelXmlSerializer.Serialize(label, new ChartLabelData
			{
				Location = new PointD(1.5, -2.25), XUnit = CalibrationUnit.um, YUnit = CalibrationUnit.nm
			});
			var readLabel = MeasurementValueLabelXmlSerializer.Deserialize(label);
			Assert.Equal(1.5, readLabel.Location.X, 9);
			Assert.Equal(-2.25, readLabel.Location.Y, 9);
			Assert.Equal(CalibrationUnit.um, readLabel.XUnit);
			Assert.Equal(CalibrationUnit.nm, readLabel.YUnit);

			// Text that is not a number makes the value read back empty, and an unknown unit name
			// makes the whole label read back as null.
			value.SetAttribute("value", "twelve");
			Assert.True(MeasurementValueXmlSerializer.Deserialize(value).IsEmpty);
			label.SetAttribute("y_unit", "furlong");
			Assert.Null(MeasurementValueLabelXmlSerializer.Deserialize(label));
		}

		[Fact]
		public void CursorCollectionReportsMovesAtOnceOutsideAnUpdateAndOnceAfterIt()
		{
			using (var chart = new M3DChartControl())
			{
				// The two lines on the bottom axis count as vertical cursors and the line on the
				// left axis as a horizontal one.
				M3DChartColorLine Line(Steema.TeeChart.Axis axis) => new M3DChartColorLine { Axis = axis };
				var v1 = Line(chart.Axes.Bottom);
				var v2 = Line(chart.Axes.Bottom);
				var h1 = Line(chart.Axes.Left);
				// The two null slots are not counted, so the controller holds three cursors.
				var set = new ChartControlSet(chart, v1, v2, h1, null, null);
				using (var cursors = new ProfileLineCursorController(set))
				{
					cursors.Initialize();
					int vertical = 0, horizontal = 0;
					cursors.VerticalCursorChanged += (s, e) => vertical++;
					cursors.HorizontalCursorChanged += (s, e) => horizontal++;

					Assert.Equal(2, cursors.VerticalCursors.Count());
					Assert.Single(cursors.HorizontalCursors);

					v1.Value = 3;
					Assert.Equal(1, vertical);

					// Moves inside the scope are held back; disposing it raises one event for both
					// moves, so the count goes from 1 to 2 and not to 3.
					using (cursors.BeginUpdate())
					{
						v1.Value = 4;
						v2.Value = 5;
						Assert.Equal(1, vertical);
					}
					Assert.Equal(2, vertical);
					Assert.Equal(0, horizontal);

					h1.Value = 7;
					Assert.Equal(1, horizontal);
				}
			}
		}
	}
}
