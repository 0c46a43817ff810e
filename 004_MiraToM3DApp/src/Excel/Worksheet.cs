using System.Drawing;
using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace MiraTo.M3DApp.Excel
{
	/// <summary>
	/// One sheet: cells, pictures and the page setup. Rows and columns count from 1.
	/// </summary>
	internal class Worksheet
	{
		private readonly ExcelWorksheet sheet;
		private int pictureCount;

		public Worksheet(ExcelWorksheet sheet)
		{
			this.sheet = sheet;
		}

		public Range Cell(int row, int column)
		{
			return new Range(this, row, column, row, column);
		}

		public Range Range(int row, int column, int lastRow, int lastColumn)
		{
			return new Range(this, row, column, lastRow, lastColumn);
		}

		public ExcelWorksheet Sheet
		{
			get { return sheet; }
		}

		/// <summary>
		/// Top of a row in points from the top of the sheet.
		/// </summary>
		public double RowTop(int row)
		{
			double top = 0d;
			for (int r = 1; r < row; r++)
			{
				top += RowHeight(r);
			}
			return top;
		}

		/// <summary>
		/// Height of a row in points.
		/// </summary>
		public double RowHeight(int row)
		{
			return sheet.Row(row).CustomHeight ? sheet.Row(row).Height : sheet.DefaultRowHeight;
		}

		/// <summary>
		/// Places a picture with its top left corner at the top left of the cell, at the given size
		/// in pixels (96 pixels to the inch).
		/// </summary>
		public Shape AddPicture(Image image, int row, int column, int width, int height)
		{
			pictureCount++;
			// EPPlus places the picture by its resolution, and a bitmap made in memory under Mono has none.
			if (image.HorizontalResolution == 0 && image is Bitmap bitmap)
			{
				bitmap.SetResolution(96, 96);
			}
			var picture = sheet.Drawings.AddPicture("Picture" + pictureCount, image);
			picture.SetPosition(row - 1, 0, column - 1, 0);
			picture.SetSize(width, height);
			double top = RowTop(row);
			return new Shape(Cell(picture.To.Row + 1, picture.To.Column + 1), top, top + height * 72d / 96d);
		}

		/// <summary>
		/// Draws the given line style around every cell of the range.
		/// </summary>
		public void SetBorders(Range range, BorderLineStyles lineStyle)
		{
			ExcelBorderStyle style = lineStyle == BorderLineStyles.XlContinuous ? ExcelBorderStyle.Thin : ExcelBorderStyle.None;
			var border = sheet.Cells[range.Row, range.Column, range.LastRow, range.LastColumn].Style.Border;
			border.Top.Style = style;
			border.Bottom.Style = style;
			border.Left.Style = style;
			border.Right.Style = style;
		}

		/// <summary>
		/// Prints columns 1 to lastColumn on one page across (as many pages down as needed) and
		/// shows the sheet in the given view.
		/// </summary>
		public void FitColumnsToOnePage(int lastColumn, ExcelWindowView view)
		{
			int lastRow = sheet.Dimension == null ? 1 : sheet.Dimension.End.Row;
			sheet.PrinterSettings.PrintArea = sheet.Cells[1, 1, lastRow, lastColumn];
			sheet.PrinterSettings.FitToPage = true;
			sheet.PrinterSettings.FitToWidth = 1;
			sheet.PrinterSettings.FitToHeight = 0;
			sheet.View.PageBreakView = view == ExcelWindowView.PageBreakPreview;
			sheet.View.PageLayoutView = view == ExcelWindowView.PageLayoutView;
		}
	}
}
