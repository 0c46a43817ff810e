/*
 * Writes a document-only Excel sheet: the document image at the top left and the document name
 * beneath it. It then fits the columns up to the image's right edge onto one printed page, shows
 * the workbook and returns Show's handle.
 */
using System;

using MiraTo.M3DApp.Excel;

namespace MiraTo.M3DApp.Common.ExcelReport
{
    internal class ExcelReportDocumentImageExporter : IExcelReportExporter
    {
        public IntPtr Export(IExcelReportItem excelReportItem)
        {
            // The cast throws InvalidCastException for any other item type.
            ExcelReportDocumentImageItem item = (ExcelReportDocumentImageItem)excelReportItem;

            using (ExcelApp excel = new ExcelApp())
            using (ExcelReportHelper excelHelper = new ExcelReportHelper(excel))
            {
                int row;

                int measResultTextEnableColumnID = 0;

                using (Shape documentShape = excelHelper.OutputDocumentImage(item.DocumentImage, 1, 1))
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

                excelHelper.OutputDocumentFileName(item.DocumentName, row, 1);

                excelHelper.ReductionToPrintColumnsOnOnePage(measResultTextEnableColumnID);

                return excel.Show();
            }
        }
    }
}
