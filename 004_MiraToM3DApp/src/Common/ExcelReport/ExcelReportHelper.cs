using System;
using System.Windows.Forms;
using MiraTo.M3DApp.Common.MeasurementResult;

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
}
