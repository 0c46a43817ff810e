/*
 * Values match Excel's window view constants, and ExcelReportHelper uses PageBreakPreview when it
 * fits columns to one page.
 */
namespace MiraTo.M3DApp.Excel
{
	internal enum ExcelWindowView
	{
		NormalView = 1,
		PageBreakPreview = 2,
		PageLayoutView = 3,
	}
}
