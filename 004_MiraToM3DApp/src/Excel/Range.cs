using System;

namespace MiraTo.M3DApp.Excel
{
	/// <summary>
	/// A block of cells of a sheet. Row and Column are its top left cell, as in the spreadsheet.
	/// Dispose releases nothing; the range only names cells of the workbook.
	/// </summary>
	internal class Range : IDisposable
	{
		private readonly Worksheet sheet;

		public Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
		{
			this.sheet = sheet;
			Row = row;
			Column = column;
			LastRow = lastRow;
			LastColumn = lastColumn;
		}

		public int Row { get; private set; }
		public int Column { get; private set; }
		public int LastRow { get; private set; }
		public int LastColumn { get; private set; }

		/// <summary>
		/// Top of the range in points from the top of the sheet.
		/// </summary>
		public double Top
		{
			get { return sheet.RowTop(Row); }
		}

		/// <summary>
		/// Value of the top left cell.
		/// </summary>
		public object Value
		{
			get { return sheet.Sheet.Cells[Row, Column].Value; }
			set { sheet.Sheet.Cells[Row, Column].Value = value; }
		}

		public void Dispose()
		{
		}
	}
}
