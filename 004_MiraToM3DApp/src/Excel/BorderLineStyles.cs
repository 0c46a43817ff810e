/*
 * Value 1 matches Excel's xlContinuous line style, and ExcelReportHelper passes it to SetBorders.
 */
namespace MiraTo.M3DApp.Excel
{
	internal enum BorderLineStyles
	{
		XlContinuous = 1
	}
}
