/*
 * Holds marker drawing values and converts them to one line of text and back. Serialize writes
 * LineWidth, Size and the A,R,G,B of Color, and Deserialize reads the same pattern back. Copy and
 * Clone copy all three values.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;

namespace MiraTo.M3DApp
{
	/// <summary>
	/// 点(マーカー)の描画設定 (色、線の幅、大きさ)
	/// </summary>
	public class PointDrawingSetting
	{
		public Color Color { get; set; }

		public int LineWidth { get; set; }

		/// <summary>
		/// マーカーの大きさ (幅と高さ)
		/// </summary>
		public int Size { get; set; }

		/// <summary>
		/// LineWidth 2, Size 14, Color.Black は "LineWidth=2,Size=14,Color={255,0,0,0};" になる (色は A,R,G,B の順)
		/// </summary>
		public String Serialize()
		{
			return String.Format("LineWidth={0},Size={1},Color={{{2},{3},{4},{5}}};", LineWidth, Size, Color.A, Color.R, Color.G, Color.B);
		}

		/// <summary>
		/// Serialize の文字列から値を戻す。null・空文字や形式に合わない文字列は現在の値のまま。
		/// </summary>
		public void Deserialize(String data)
		{
			if (String.IsNullOrEmpty(data)) return;

			// The pattern is not anchored, so it is also found inside longer text. The color
			// groups accept no minus sign.
			var m = Regex.Match(data, @"LineWidth=(-?\d+),Size=(-?\d+),Color=\{(\d+),(\d+),(\d+),(\d+)\};");
			if (!m.Success) return;
			try
			{
				// The color is built first: a component above 255, or a number too large for
				// Int32, throws before any property is set, so all three keep their old values.
				var color = Color.FromArgb(Int32.Parse(m.Groups[3].Value), Int32.Parse(m.Groups[4].Value),
					Int32.Parse(m.Groups[5].Value), Int32.Parse(m.Groups[6].Value));
				LineWidth = Int32.Parse(m.Groups[1].Value);
				Size = Int32.Parse(m.Groups[2].Value);
				Color = color;
			}
			catch { }
		}

		public void Copy(PointDrawingSetting src)
		{
			Color = src.Color;
			LineWidth = src.LineWidth;
			Size = src.Size;
		}

		public PointDrawingSetting Clone()
		{
			var clone = new PointDrawingSetting();
			clone.Copy(this);
			return clone;
		}
	}
}
