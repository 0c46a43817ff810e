using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Excel;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.Common.ExcelReport
{
	/// <summary>
	/// Builds one report item, which is then passed to the exporter.
	/// </summary>
	internal interface IExcelReportItemMaker
	{
		IExcelReportItem Make();
	}

	internal interface IExcelReportExporter
	{
		/// <summary>
		/// Returns a native handle; its meaning and ownership are set by the implementation.
		/// </summary>
		IntPtr Export(IExcelReportItem item);
	}

	/// <summary>
	/// Memory saves the figure state and Restore puts it back, so the size can be changed for
	/// export only.
	/// </summary>
	internal interface IExcelReportD3Figure
	{
		System.Drawing.Size Size { get; set; }
		void Memory();
		void Restore();
	}

	internal interface IExcelReportMeasurementResultWriter
	{
		/// <summary>
		/// Writes one result starting at the given row and column and returns an int, presumably
		/// the next position.
		/// </summary>
		int OutputResult(ExcelReportHelper helper, MiraTo.D3Measurement.IMeasurementResult measResult, int row, int col);
	}

	/// <summary>
	/// Writes the blocks of a report (images, file name, result list, result items) to the
	/// current sheet of a workbook. Rows and columns count from 1. An item row holds the item
	/// name, the value and the unit in three cells side by side.
	/// </summary>
	internal class ExcelReportHelper : IDisposable
	{
		public ExcelReportHelper(ExcelApp excel)
		{
			this.excel = excel;
		}

		public Worksheet CurrentSheet
		{
			get { return excel.ActiveSheet; }
		}

		/// <summary>
		/// Places the document image; its size is the image size plus the configured fine
		/// adjustment.
		/// </summary>
		public Shape OutputDocumentImage(Image image, int row, int col)
		{
			IExcelReportConfig config = AppProperties.M3DConfig.ExcelReportConfig;
			return OutputImage(image, row, col, config.DocumentImageWidthFineAdjustment, config.DocumentImageHeightFineAdjustment);
		}

		/// <summary>
		/// Places the chart image; its size is the image size plus the configured fine adjustment.
		/// </summary>
		public Shape OutputChartImage(Image image, int row, int col)
		{
			IExcelReportConfig config = AppProperties.M3DConfig.ExcelReportConfig;
			return OutputImage(image, row, col, config.ProfileChartImageWidthFineAdjustment, config.ProfileChartImageHeightFineAdjustment);
		}

		public void OutputDocumentFileName(string documentName, int row, int col)
		{
			using (Range cell = CurrentSheet.Cell(row, col))
			{
				cell.Value = documentName;
			}
		}

		/// <summary>
		/// Writes the list (row 0 the column names) with a border around each cell and returns the
		/// last row written. Without a list nothing is written and the row before row is returned.
		/// </summary>
		public Range OutputResultList(string[][] list, int row, int col)
		{
			if (list == null || list.Length == 0)
			{
				return CurrentSheet.Cell(row - 1, col);
			}

			int lastColumn = col;
			for (int r = 0; r < list.Length; r++)
			{
				for (int c = 0; c < list[r].Length; c++)
				{
					using (Range cell = CurrentSheet.Cell(row + r, col + c))
					{
						cell.Value = list[r][c];
					}
				}
				lastColumn = Math.Max(lastColumn, col + list[r].Length - 1);
			}
			int lastRow = row + list.Length - 1;
			using (Range table = CurrentSheet.Range(row, col, lastRow, lastColumn))
			{
				CurrentSheet.SetBorders(table, BorderLineStyles.XlContinuous);
			}
			return CurrentSheet.Range(lastRow, col, lastRow, lastColumn);
		}

		/// <summary>
		/// Item name, value and unit. An empty value leaves the value and unit cells blank.
		/// </summary>
		public void OutputMeasurementItem(string itemName, MeasurementValue value, int row, int col)
		{
			OutputItemRow(itemName,
				value.IsEmpty ? null : MeasurementValueStringMaker.GetMeasurementValueString(value.Value),
				value.IsEmpty ? null : MeasurementValueStringMaker.GetMeasurementUnitString(value.Unit),
				row, col);
		}

		/// <summary>
		/// Item name, value and unit as the result list shows them.
		/// </summary>
		public void OutputMeasurementItem(MeasurementItem item, MeasurementResultString measurementResultString, int row, int col)
		{
			OutputItemRow(measurementResultString.GetItemName(item.Type),
				measurementResultString.GetValueString(item),
				measurementResultString.GetUnitString(item),
				row, col);
		}

		public void OutputMeasurementResultName(IMeasurementResult result, MeasurementResultString measurementResultString, int row, int col)
		{
			using (Range cell = CurrentSheet.Cell(row, col))
			{
				cell.Value = measurementResultString.GetResultName(result);
			}
		}

		/// <summary>
		/// Prints columns 1 to lastColumn on one page across, so the report is as wide as the
		/// document image.
		/// </summary>
		public void ReductionToPrintColumnsOnOnePage(int lastColumn)
		{
			CurrentSheet.FitColumnsToOnePage(lastColumn, ExcelWindowView.PageBreakPreview);
		}

		public void Dispose()
		{
			// The workbook belongs to the ExcelApp passed in; its owner disposes it.
			excel = null;
		}

		private Shape OutputImage(Image image, int row, int col, double widthAdjustment, double heightAdjustment)
		{
			int width = (int)Math.Round(image.Width + widthAdjustment);
			int height = (int)Math.Round(image.Height + heightAdjustment);
			return CurrentSheet.AddPicture(image, row, col, width, height);
		}

		private void OutputItemRow(string itemName, string value, string unit, int row, int col)
		{
			using (Range cell = CurrentSheet.Cell(row, col))
			{
				cell.Value = itemName;
			}
			using (Range cell = CurrentSheet.Cell(row, col + 1))
			{
				cell.Value = value;
			}
			using (Range cell = CurrentSheet.Cell(row, col + 2))
			{
				cell.Value = unit;
			}
		}

		private ExcelApp excel;
	}
}
