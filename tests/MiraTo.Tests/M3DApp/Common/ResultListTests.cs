/*
 * Checks the result-list controller from end to end. With the filter set to the current mode, the
 * controller builds a grid of cells (headers first, then one row per result) from the columns
 * shown in that mode. The CSV writer then saves that grid under a title line.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.MeasurementResultListColumn;
using MiraTo.M3DUI;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.Profile;
using Xunit;

namespace MiraTo.Tests.M3DApp.Common
{
	public class ResultListTests
	{
		[Fact]
		public void PointHeightResultsFillTheirColumnsAndTheCsvKeepsTheRows()
		{
			var data = new D3ViewerData(new Size(4, 4));
			// The one raised pixel at (2, 1) is the point the result measures.
			data.ModelData.HeightData.SetHeight(30, 2, 1);
			var setting = new ApplicationSetting();
			var document = D3MeasurementDocument.FromData(data, setting, null);
			using (var control = new ResultListControl())
			{
				var columns = new IDisplayMeasurementColumn[] { new XColumn(), new YColumn(), new HeightColumn(), new HeightMaxColumn() };
				var commands = new ResultListCommandSet(new CommandComponent(), new CommandComponent());
				// The list shows the columns of the measurement mode.
				commands.FilterCommand.SelectedValue = ResultListFilterIndex.Mode;
				// The controller follows the document's results from here on, so adding a result
				// later fills the grid.
				var list = new MeasurementResultListController(document, commands, new ProfileChartCommandSet(), control, null, setting, columns, true);
				list.Initilize(D3MeasurementMode.PointHeight);

				var point = new PointHeightResult(30, new Point(2, 1), document.GCalibration, document.Calibration, null);
				document.Results.Add(point);
				// Row 0 holds the headers and each later row holds one result.
				string[][] cells = list.Cells;

				// The area column is not shown in point-height mode; the row holds the point's values.
				Assert.Equal(2, cells.Length);
				// Headers are matched by prefix because a header can carry more than the column
				// name.
				Assert.DoesNotContain(cells[0], h => h != null && h.StartsWith(new HeightMaxColumn().ColumnName));
				Assert.Contains(MeasurementValueStringMaker.GetMeasurementValueString(point.LocationX.Value), cells[1]);
				Assert.Contains(MeasurementValueStringMaker.GetMeasurementValueString(point.Value.Value), cells[1]);

				string file = Path.GetTempFileName();
				try
				{
					// The title line names the data file after a fixed label.
					new MeasurementResultListCsvWriter().Output(file, "grid.bin", cells);
					string[] lines = File.ReadAllLines(file);
					Assert.Equal("3D Measuring Data,grid.bin", lines[0]);
					// The result row is the third line, one line after the title, with its cells
					// joined by commas.
					Assert.Equal(string.Join(",", cells[1]), lines[2]);
				}
				finally
				{
					File.Delete(file);
				}
				// The controller is uninitialized while the control still exists, before the using
				// block disposes the control.
				list.Uninitialize();
			}
		}
	}
}
