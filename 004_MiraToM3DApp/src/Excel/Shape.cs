using System;

namespace MiraTo.M3DApp.Excel
{
	/// <summary>
	/// A picture placed on a sheet: the cell under its bottom right corner and its top and bottom
	/// in points from the top of the sheet.
	/// </summary>
	internal class Shape : IDisposable
	{
		public Shape(Range bottomRightCell, double top, double bottom)
		{
			BottomRightCell = bottomRightCell;
			Top = top;
			Bottom = bottom;
		}

		public Range BottomRightCell { get; private set; }
		public double Top { get; private set; }
		public double Bottom { get; private set; }

		public void Dispose()
		{
			BottomRightCell.Dispose();
		}
	}
}
