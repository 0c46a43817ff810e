/*
 * Writes one Excel sheet for a measurement that has a chart. The document image goes at the top
 * left, then the document name under it, then the chart image if there is one, then the
 * measurement result list, and last the current result through the optional writer. A running row
 * index carries each block's position to the next, and each gap is worked out from the
 * bottom-right cell of the shape just placed. The column of the document image's bottom-right cell
 * is kept and, after all output, passed to ReductionToPrintColumnsOnOnePage.
 */
using System;
using System.Drawing;

using MiraTo.M3DApp.Excel;

namespace MiraTo.M3DApp.Common.ExcelReport
{
    internal class ExcelReportChartMeasurementExporter : IExcelReportExporter
    {
        public ExcelReportChartMeasurementExporter(IExcelReportMeasurementResultWriter measurementResultWriter)
        {
            this.measurementResultWriter = measurementResultWriter;
        }

        #region IExcelReportExporter メンバ

        public IntPtr Export(IExcelReportItem excelReportItem)
        {
            // The cast throws InvalidCastException if any other item type is passed in.
            ExcelReportChartMeasurementItem item = (ExcelReportChartMeasurementItem)excelReportItem;

            ExcelReportMeasurementItem measurementItem = item.MeasurementItem;

            ExcelReportDocumentImageItem documentImageItem = measurementItem.DocumentItem;

            using (ExcelApp excel = new ExcelApp())
            using (ExcelReportHelper excelHelper = new ExcelReportHelper(excel))
            {
                int row;

                int measResultTextEnableColumnID = 0;

                using (Shape documentShape = excelHelper.OutputDocumentImage(documentImageItem.DocumentImage, 1, 1))
                {
                    measResultTextEnableColumnID = documentShape.BottomRightCell.Column;
                    // Example: if the image's bottom-right cell is row 20, output continues at row
                    // 21. It moves to row 22 when row 21's top lies less than 10 below the image's
                    // bottom edge, so the name does not touch the image.
                    row = documentShape.BottomRightCell.Row + 1;
                    using (Range cell = excelHelper.CurrentSheet.Cell(documentShape.BottomRightCell.Row + 1, documentShape.BottomRightCell.Column))
                    {
                        if ((cell.Top - documentShape.Bottom) < 10d)
                        {
                            row++;
                        }
                    }
                }

                excelHelper.OutputDocumentFileName(documentImageItem.DocumentName, row, 1);
                row++;

                Image chartImage = item.ChartImage;

                // With no chart image, the list starts two rows below the document name, leaving
                // one empty row between them.
                if (chartImage != null)
                {
                    using (Shape imageShape = excelHelper.OutputChartImage(chartImage, row, 1))
                    {
                        // Unlike the document image, row starts at the chart's own bottom-right
                        // row, not the row after it. The increment here and the one after the if
                        // block together give one or two rows of gap.
                        row = imageShape.BottomRightCell.Row;
                        using (Range cell = excelHelper.CurrentSheet.Cell(imageShape.BottomRightCell.Row + 1, imageShape.BottomRightCell.Column))
                        {
                            if ((cell.Top - imageShape.Bottom) < 12d)
                            {
                                row++;
                            }
                        }
                    }
                }
                row++;
                using (Range header = excelHelper.OutputResultList(measurementItem.MeasurementResultList, row, 1))
                {
                    row = header.Row;
                }

                // These two increments leave one empty row between the row of the range
                // OutputResultList returns and the current result.
                row++;
                row++;
                if (measurementResultWriter != null)
                {
                    row = measurementResultWriter.OutputResult(excelHelper, measurementItem.CurrentResult, row, 1);
                }

                excelHelper.ReductionToPrintColumnsOnOnePage(measResultTextEnableColumnID);

                // The workbook is shown and Show's handle is returned before the using blocks
                // dispose the helper and the ExcelApp.
                return excel.Show();
            }
        }

        #endregion

        IExcelReportMeasurementResultWriter measurementResultWriter;
    }
}
