/*
 * Read-only settings for the images of an Excel report: sizes, a chart size ratio, font scaling
 * and fine adjustments.
 */
using System.Drawing;


namespace MiraTo.M3DApp.M3DProperties
{
	public interface IExcelReportConfig
	{ 
		Size DocumentImageSize { get; }
		IAutoImageFontSize AxesScaleAutoFontSize { get; }

		double ProfileChartImageSizeRatio { get; }
		Size ProfileChartImageSize { get; }

		IAutoImageFontSize MeasurementResultLabelAutoFontSize { get; }
		
		/// <summary>
		/// ExcelReportHelper adds these to the image width and height and rounds the sum; for
		/// example, a 640-pixel-wide image with 2.4 becomes 642.
		/// </summary>
		double DocumentImageWidthFineAdjustment { get; }
		double DocumentImageHeightFineAdjustment { get; }
		
		double ProfileChartImageWidthFineAdjustment { get; }
		double ProfileChartImageHeightFineAdjustment { get; }
	}
}
