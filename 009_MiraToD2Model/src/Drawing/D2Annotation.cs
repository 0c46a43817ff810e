/*
 * A label whose text and position offset are exposed under annotation-specific names; the cursor
 * offset properties split the inherited Offset point into separate X and Y values.
 */
using System.Drawing;

namespace MiraTo.D2Model.Drawing {
	/// <summary>
	/// マウスカーソルに付いて表示する注記ラベル。Location はイメージ座標、カーソルからの間隔はモニタ座標。
	/// </summary>
	public class D2Annotation : D2Label {
		public D2Annotation( Point location, string annotation, Font font ) {
			this.Location = location;
			this.Text = annotation;
			this.Font = font;
		}

		/// <summary>
		/// 注記の文字列
		/// </summary>
		public string Annotation {
			get { return this.Text; }
			set { this.Text = value; }
		}

		/// <summary>
		/// カーソルからの横方向の間隔[物理:モニタ座標]
		/// </summary>
		public int CursorOffsetX {
			get { return this.Offset.X; }
			// Replaces Offset with a new Point that keeps the current Y, because a Point is a
			// value type.
			set { this.Offset = new Point( value, this.Offset.Y ); }
		}

		/// <summary>
		/// カーソルからの縦方向の間隔[物理:モニタ座標]
		/// </summary>
		public int CursorOffsetY {
			get { return this.Offset.Y; }
			set { this.Offset = new Point( this.Offset.X, value ); }
		}
	}
}
