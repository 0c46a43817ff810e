/*
 * Holds a text-drawing settings value and exposes its font name, size, color and style flags as
 * .NET types. The font name is kept as a Unicode byte buffer, the color as separate red, green and
 * blue channels, and bold, italic, underline and edge as bits of one Modifier field. Every setter
 * writes straight into that value, which the Property accessor hands out or replaces whole.
 */
using System;
using System.Text;
using System.Drawing;
using MiraTo;
using static MiraTo.Win32.Gdi32;

namespace MiraTo.D2Figure
{
	/// <summary>
	/// 文字描画設定
	/// </summary>
	public class TextDrawingProperty
	{
		/// <summary>プロパティ</summary>
		private VsiFileIOFrn.VsiFrnDrawingTextProperty property;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TextDrawingProperty()
		{
			// Defaults are applied through the setters, so the font name buffer gets allocated
			// here.
			FontName = "MS UI Gothic";
			FontSize = 14;
			Color = Color.Black;
			Bold = false;
			Italic = false;
			UnderLine = false;
			Edge = false;
		}

		/// <summary>
		/// コンストラクタ（値の複写）
		/// </summary>
		/// <param name="value">複写元</param>
		public TextDrawingProperty(TextDrawingProperty value)
		{
			// A null source throws when Copy reads its FontName.
			Copy(value);
		}

		/// <summary>
		/// フォント名称
		/// </summary>
		public String FontName
		{
			get
			{
				return ByteUtil.UnicodeBytesToString(property.FontName);
			}
			set
			{
				property.AllocFontName();
				var writeByte = System.Text.Encoding.Unicode.GetBytes(value);
				var length = writeByte.Length;
				// An oversized name is cut to the buffer length minus 2, so the last two bytes
				// stay zero from the clear. For example, a 64-byte buffer and an 80-byte name copy
				// 62 bytes.
				if (property.FontName.Length < length)
				{
					length = property.FontName.Length-2;
				}
				// Clearing first stops a shorter name from keeping the tail of the previous one.
				Array.Clear(property.FontName, 0, property.FontName.Length);
				Array.Copy(writeByte, property.FontName, length);
			}
		}

		/// <summary>
		/// フォントサイズ
		/// </summary>
		public Int32 FontSize
		{
			get
			{
				return property.FontSize;
			}
			set
			{
				property.FontSize = value;
			}
		}

		/// <summary>
		/// フォント色
		/// </summary>
		public Color Color
		{
			get
			{
				// Alpha is not stored, so the result is always opaque and any alpha passed to the
				// setter is lost.
				return Color.FromArgb(property.Color.Red, property.Color.Green, property.Color.Blue);
			}
			set
			{
				COLORREF read = new COLORREF();
				read.Red = value.R;
				read.Green = value.G;
				read.Blue = value.B;
				property.Color = read;
			}
		}

		/// <summary>
		/// true:太字
		/// </summary>
		public Boolean Bold
		{
			get
			{
				// Each style flag is one bit of Modifier. Setting one leaves the others unchanged.
				return BitUtil.GetBitValue(property.Modifier, (uint)VsiFileIOFrn.VsiFontModifier.Bold);
			}
			set
			{
				BitUtil.SetBitValue(ref property.Modifier, (uint)VsiFileIOFrn.VsiFontModifier.Bold, value);
			}
		}

		/// <summary>
		/// true:斜体
		/// </summary>
		public Boolean Italic
		{
			get
			{
				return BitUtil.GetBitValue(property.Modifier, (uint)VsiFileIOFrn.VsiFontModifier.Italic);
			}
			set
			{
				BitUtil.SetBitValue(ref property.Modifier, (uint)VsiFileIOFrn.VsiFontModifier.Italic, value);
			}
		}

		/// <summary>
		/// true:下線
		/// </summary>
		public Boolean UnderLine
		{
			get
			{
				return BitUtil.GetBitValue(property.Modifier, (uint)VsiFileIOFrn.VsiFontModifier.Underline);
			}
			set
			{
				BitUtil.SetBitValue(ref property.Modifier, (uint)VsiFileIOFrn.VsiFontModifier.Underline, value);
			}
		}

		/// <summary>
		/// true:とりかこみ
		/// </summary>
		public Boolean Edge
		{
			get
			{
				return BitUtil.GetBitValue(property.Modifier, (uint)VsiFileIOFrn.VsiFontModifier.Edge);
			}
			set
			{
				BitUtil.SetBitValue(ref property.Modifier, (uint)VsiFileIOFrn.VsiFontModifier.Edge, value);
			}
		}

		/// <summary>
		/// フォントプロパティを返す
		/// </summary>
		public VsiFileIOFrn.VsiFrnDrawingTextProperty Property
		{
			get
			{
				return property;
			}
			set
			{
				property = value;
			}
		}

		/// <summary>
		/// 値の複写
		/// </summary>
		/// <param name="value">複写元</param>
		public void Copy(TextDrawingProperty value)
		{
			// Copying goes through the setters, so the name is re-encoded into this instance's own
			// buffer.
			FontName = value.FontName;
			FontSize = value.FontSize;
			Color = value.Color;
			Bold = value.Bold;
			Italic = value.Italic;
			UnderLine = value.UnderLine;
			Edge = value.Edge;
		}
	}
}
