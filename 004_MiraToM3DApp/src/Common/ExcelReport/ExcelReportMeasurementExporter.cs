/*
 * Writes a measurement Excel sheet without a chart: the document image, the document name, the
 * result list, then the current result if a writer was given. It then fits the columns up to the
 * document image's right edge onto one printed page. Rows are tracked as in the chart exporter,
 * with each block placed relative to the one before it.
 */
using System;

using MiraTo.M3DApp.Excel;

namespace MiraTo.M3DApp.Common.ExcelReport
{
    internal class ExcelReportMeasurementExporter : IExcelReportExporter
    {
        public ExcelReportMeasurementExporter(IExcelReportMeasurementResultWriter measurementResultWriter)
        {
            this.measurementResultWriter = measurementResultWriter;
        }

        #region IExcelReportExporter メンバ

        public IntPtr Export(IExcelReportItem excelReportItem)
        {
            // The cast throws InvalidCastException for any other item type.
            ExcelReportMeasurementItem item = (ExcelReportMeasurementItem)excelReportItem;

            ExcelReportDocumentImageItem documentImageItem = item.DocumentItem;

            using (ExcelApp excel = new ExcelApp())
            using (ExcelReportHelper excelHelper = new ExcelReportHelper(excel))
            {
                int row;

                int measResultTextEnableColumnID = 0;

                using (Shape documentShape = excelHelper.OutputDocumentImage(documentImageItem.DocumentImage, 1, 1))
                {
                    measResultTextEnableColumnID = documentShape.BottomRightCell.Column;
                    row = documentShape.BottomRightCell.Row + 1;
                    using (Range cell = excelHelper.CurrentSheet.Cell(documentShape.BottomRightCell.Row + 1, documentShape.BottomRightCell.Column))
                    {
                        // One blank row is added when the cell under the image starts less than 10
                        // below the image's bottom edge.
                        if ((cell.Top - documentShape.Bottom) < 10d)
                        {
                            row++;
                        }
                    }
                }

                excelHelper.OutputDocumentFileName(documentImageItem.DocumentName, row, 1);

                // The result list starts on the row directly after the document name, with no
                // empty row between.
                row++;
                using (Range header = excelHelper.OutputResultList(item.MeasurementResultList, row, 1))
                {
                    row = header.Row;
                }

                // With a writer, the two increments leave one empty row after the row
                // OutputResultList reports. Without a writer, the increment has no effect on the
                // sheet.
                row++;
                if (measurementResultWriter != null)
                {
                    row++;
                    row = measurementResultWriter.OutputResult(excelHelper, item.CurrentResult, row, 1);
                }

                excelHelper.ReductionToPrintColumnsOnOnePage(measResultTextEnableColumnID);

                return excel.Show();
            }
        }

        #endregion

        IExcelReportMeasurementResultWriter measurementResultWriter;
    }
}
