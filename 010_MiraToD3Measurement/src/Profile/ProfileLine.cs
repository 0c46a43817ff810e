/*
 * Holds where a profile line lies on the image, the two vertical cursors that bound the measured
 * section as point numbers, two horizontal cursor heights and the cursor mode.
 */
namespace MiraTo.D3Measurement.Profile
{
	/// <summary>
	/// 断面線と、その上の計測区間 (縦カーソル 2 本の点番号)
	/// </summary>
	public class ProfileLine
	{
		public ProfileLine()
		{
		}

		/// <summary>
		/// The cursors are not checked against the line here, but ProfileResult reads AveHeightList
		/// at them directly, so they must be valid point numbers.
		/// </summary>
		public ProfileLine(ProfileLineRoi location, int verticalCursor1, int verticalCursor2)
		{
			Location = location;
			VerticalCursor1 = verticalCursor1;
			VerticalCursor2 = verticalCursor2;
		}

		/// <summary>画像上の位置</summary>
		public ProfileLineRoi Location { get; set; }

		/// <summary>縦カーソル１の点番号</summary>
		public int VerticalCursor1 { get; set; }

		/// <summary>縦カーソル２の点番号</summary>
		public int VerticalCursor2 { get; set; }

		/// <summary>横カーソル１の高さ (高さデータの値, 0～65535)</summary>
		public int HorizontalCursor1 { get; set; }

		/// <summary>横カーソル２の高さ (高さデータの値, 0～65535)</summary>
		public int HorizontalCursor2 { get; set; }

		/// <summary>平均する断面線の本数 (ProfileResult が断面データの数を入れる)</summary>
		public int LineWidth { get; internal set; } = 1;

		/// <summary>横カーソルの動かし方</summary>
		public HorizontalCursorModeInfo HorizontalCursorModeInfo { get; set; } = HorizontalCursorModeInfo.Free;

		public ProfileLine Clone()
		{
			// A shallow copy; the int cursors and LineWidth are separate in the copy.
			return (ProfileLine)MemberwiseClone();
		}
	}
}
