/*
 * Builds a four-line caption from the OlsFormatDependentData of a D3ViewerData and draws it
 * through one D2Text. Before drawing, it undoes the Graphics scale, so the text keeps the same
 * on-screen size at any zoom. The display properties forward to the D2Text. Size and Draw both
 * rebuild the text first, so a measured size always matches what Draw would show for the current
 * data.
 */
using System;
using System.Text;
using System.Drawing;

using MiraTo.D2Model.Drawing;

namespace MiraTo.D3Viewer.Core.D2Model
{
	/// <summary>
	/// 撮影情報のテキストを描画する2Dモデル
	/// </summary>
	[Obsolete]
	public class D2OlsInfo : ID2Model
	{
		/// <summary>
		/// The single text element that holds the font, colors, position and enabled state.
		/// </summary>
		D2Text  m_text;
		/// <summary>
		/// GetString reads this data on every call, so the caption follows later changes without
		/// any notification.
		/// </summary>
		D3ViewerData m_data;

		public D2OlsInfo( D3ViewerData data )
		{
			this.m_text = new D2Text();
			this.m_data = data;

			// Default font; the FontSize setter replaces it with a new Font that keeps this family
			// and style.
			m_text.Font = new Font( "MS Gothic", 20 );
		}

		#region プロパティ
		/// <summary>
		/// 有効/無効
		/// </summary>
		public virtual bool Enabled
		{
			get
			{
				return this.m_text.Enabled;
			}
			set
			{
				m_text.Enabled = value;
			}
		}

		/// <summary>
		/// 表示位置
		/// </summary>
		public System.Drawing.Point Location
		{
			get
			{
				return this.m_text.Location;
			}
			set
			{
				m_text.Location = value;
			}
		}

		/// <summary>
		/// 表示サイズ
		/// </summary>
		public System.Drawing.Size Size
		{
			get
			{
				// The text is regenerated before measuring, so the size reflects the current data
				// rather than the last drawn string.
				this.m_text.Text = GetString();
				return this.m_text.Size;
			}
		}

		/// <summary>
		/// フォントサイズ
		/// </summary>
		public float FontSize
		{
			get
			{
				return this.m_text.Font.Size;
			}
			set
			{
				// A Font's size cannot be changed in place, so a new Font is built from the old
				// family and style.
				Font font = new Font( this.m_text.Font.FontFamily, value, this.m_text.Font.Style );
				m_text.Font = font;
			}
		}

		/// <summary>
		/// 色
		/// </summary>
		public System.Drawing.Color Color
		{
			get
			{
				return this.m_text.Color;
			}
			set
			{
				this.m_text.Color = value;
			}
		}

		/// <summary>
		/// 背景色
		/// </summary>
		public System.Drawing.Color BackColor
		{
			get
			{
				return this.m_text.BackColor;
			}
			set
			{
				this.m_text.BackColor = value;
			}
		}
		#endregion

		/// <summary>
		/// 描画を行う
		/// </summary>
		/// <param name="g">描画先</param>
		/// <param name="clipRect">描画領域</param>
		public virtual void Draw(System.Drawing.Graphics g, System.Drawing.Rectangle clipRect)
		{
			/*
			 * 表示時の大きさを固定する
			 */
			float scaleX = (float)g.Transform.Elements[0];
			// Elements[0] and Elements[3] are the X and Y scale factors of the current matrix.
			// Scaling by their inverses cancels them: with a transform scaled by 2, scaling by 0.5
			// draws the text at the font's own pixel size.
			float scaleY = (float)g.Transform.Elements[3];
			g.ScaleTransform( (float)( 1.0 / scaleX ), (float)( 1.0 / scaleY ) );

			m_text.Text = GetString();

			// An empty string means there was no format-dependent data, so nothing is drawn.
			if( !m_text.Text.Equals("") )
			{
				m_text.Draw( g, clipRect );
			}
			// Restores the caller's scale, so later drawing on the same Graphics is unaffected; 2
			// × 0.5 × 2 returns to 2.
			g.ScaleTransform( scaleX, scaleY );
		}

		/// <summary>
		/// 表示する文字列を取得する
		/// </summary>
		/// <returns>表示する文字列</returns>
		private string GetString()
		{
			IFormatDependentData baseData = m_data.FormatDependentData;
			if( baseData != null )
			{
				string[] comment = new string[]{
					"Ob.  : ",
					"Zoom : ",
					
					"Acq. : ",
					"Info.: "
					};

				// The cast throws InvalidCastException if the data is some other
				// IFormatDependentData implementation.
				OlsFormatDependentData olsData = (OlsFormatDependentData)baseData;
				
				StringBuilder builder = new StringBuilder();
				
				System.IO.FileInfo fileInfo = new System.IO.FileInfo( m_data.FileName );

				string str;

				str = comment[0];
				builder.Append( str );
				builder.Append( olsData.GetOb() );
				builder.Append( "\n" );
				
				str = comment[1];
				builder.Append( str );
				builder.Append( olsData.GetZoom() );
				builder.Append( "\n" );

				builder.Append( comment[2] );
				builder.Append( olsData.GetAcq() );
				builder.Append( "\n" );

				builder.Append( comment[3] );
				// The last line has no trailing newline, so the measured block ends without an
				// empty line.
				builder.Append( olsData.GetInfo() );

				return builder.ToString();
			}
			return "";
		}
	}
}
