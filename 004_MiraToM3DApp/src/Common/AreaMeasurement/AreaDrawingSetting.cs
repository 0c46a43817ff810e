using System.Drawing;
using System.Drawing.Drawing2D;

namespace MiraTo.M3DApp.Common.AreaMeasurement
{
	/// <summary>
	/// エリアの描画設定 (塗りつぶし色、線の色・幅・線種)。
	/// 塗りつぶし色が Color.Transparent のときは塗りつぶさない。
	/// </summary>
	public class AreaDrawingSetting
	{
		/// <summary>
		/// 塗りつぶし色
		/// </summary>
		public Color BackColor { get; set; } = Color.Transparent;

		/// <summary>
		/// 塗りつぶし色を ARGB 値の色として返す
		/// </summary>
		public Color BackColorArgb
		{
			get { return Color.FromArgb(BackColor.ToArgb()); }
		}

		/// <summary>
		/// 線の色
		/// </summary>
		public Color LineColor { get; set; }

		/// <summary>
		/// 線の幅
		/// </summary>
		public int LineWidth { get; set; }

		/// <summary>
		/// 線種
		/// </summary>
		public DashStyle LineStyle { get; set; } = DashStyle.Solid;

		/// <summary>
		/// 値をコピーする
		/// </summary>
		public void Copy(AreaDrawingSetting src)
		{
			BackColor = src.BackColor;
			LineColor = src.LineColor;
			LineWidth = src.LineWidth;
			LineStyle = src.LineStyle;
		}

		/// <summary>
		/// 複製する
		/// </summary>
		public AreaDrawingSetting Clone()
		{
			var clone = new AreaDrawingSetting();
			clone.Copy(this);
			return clone;
		}
	}
}
