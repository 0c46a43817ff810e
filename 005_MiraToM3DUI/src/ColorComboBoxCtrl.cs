/*
 * Draws the current colour as a swatch beside a drop-down arrow and, on a left click, opens a grid
 * of the ColorArray colours in a ToolStripDropDown just below the control. Clicking a swatch
 * closes the drop-down and assigns that colour through the Color property, which repaints and
 * raises ValueChanged only when the ARGB value differs. CellRectangle and IndexAt use the same
 * row-major grid of CellSize squares, so painting and hit-testing agree on which swatch is where.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace MiraTo.M3DUI
{
	/// <summary>
	/// 選択色を表示し、クリックで色見本の一覧（ColorColumn列）から色を選ぶコントロール
	/// </summary>
	public class ColorComboBoxCtrl : Control
	{
		/// <summary>色見本1個の大きさ（ピクセル）</summary>
		private const int CellSize = 16;

		private Color color = Color.Black;
		private Color[] colorArray = new Color[0];
		private int colorColumn = 8;

		/// <summary>
		/// 色が変わった（コードからの設定でも発生します）
		/// </summary>
		public event EventHandler ValueChanged;

		public ColorComboBoxCtrl()
		{
			// ResizeRedraw repaints on every size change, since the swatch and arrow positions are
			// computed from the client size.
			this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
			this.Size = new Size(100, 21);
		}

		/// <summary>
		/// 選択色
		/// </summary>
		public Color Color
		{
			get { return color; }
			set
			{
				// Compared by ARGB, so a named colour and the same FromArgb value count as equal.
				if (color.ToArgb() == value.ToArgb())
					return;
				color = value;
				this.Invalidate();
				ValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// 選択色の16進コード（RRGGBB）
		/// </summary>
		public string ColorCode
		{
			get { return string.Format("{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B); }
			set
			{
				// Hex text without a prefix: "FF8000" gives 0xFF8000, so R=255, G=128, B=0. Alpha
				// is always 255, and non-hex text makes int.Parse throw.
				int rgb = int.Parse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
				this.Color = Color.FromArgb((rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);
			}
		}

		/// <summary>
		/// 一覧に出す色見本
		/// </summary>
		public Color[] ColorArray
		{
			get { return colorArray; }
			// Null becomes an empty array, so the mouse handler then has no palette to open.
			set { colorArray = value ?? new Color[0]; }
		}

		/// <summary>
		/// 一覧の列数
		/// </summary>
		public int ColorColumn
		{
			get { return colorColumn; }
			// At least one column, so the divisions in ShowPalette, CellRectangle and IndexAt
			// never divide by zero.
			set { colorColumn = Math.Max(1, value); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle r = this.ClientRectangle;
			int arrowWidth = r.Height;
			// At the default 100×21 size the arrow area is 21 wide and the swatch is (2, 2, 75,
			// 16).
			Rectangle swatch = new Rectangle(r.X + 2, r.Y + 2, Math.Max(0, r.Width - arrowWidth - 4), Math.Max(0, r.Height - 5));
			using (SolidBrush brush = new SolidBrush(this.Enabled ? color : SystemColors.Control))
			{
				e.Graphics.FillRectangle(brush, swatch);
			}
			e.Graphics.DrawRectangle(SystemPens.ControlDark, swatch);
			e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, r.Width - 1, r.Height - 1);
			// Drop-down arrow at the right end.
			int cx = r.Right - arrowWidth / 2 - 1;
			int cy = r.Height / 2;
			Point[] arrow = { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 2) };
			e.Graphics.FillPolygon(this.Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText, arrow);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left && colorArray.Length > 0)
				ShowPalette();
		}

		/// <summary>
		/// 色見本の一覧を開きます。見本をクリックするとその色を選択して閉じます。
		/// </summary>
		private void ShowPalette()
		{
			int columns = Math.Min(colorColumn, colorArray.Length);
			// Ceiling division: 10 colours in 8 columns give 8 columns, 2 rows and a 129×33 panel.
			// The extra pixel holds the right and bottom border lines, which DrawRectangle draws
			// one pixel past each cell's width and height.
			int rows = (colorArray.Length + colorColumn - 1) / colorColumn;
			Panel panel = new Panel();
			panel.Size = new Size(columns * CellSize + 1, rows * CellSize + 1);
			ToolStripDropDown dropDown = new ToolStripDropDown();
			panel.Paint += (s, pe) =>
			{
				for (int i = 0; i < colorArray.Length; i++)
				{
					Rectangle cell = CellRectangle(i);
					using (SolidBrush brush = new SolidBrush(colorArray[i]))
					{
						pe.Graphics.FillRectangle(brush, cell);
					}
					pe.Graphics.DrawRectangle(colorArray[i].ToArgb() == color.ToArgb() ? Pens.Red : SystemPens.ControlDark, cell);
				}
			};
			panel.MouseClick += (s, me) =>
			{
				int index = IndexAt(me.Location);
				if (index >= 0)
				{
					// The drop-down closes before the colour is set, so ValueChanged handlers run
					// with it already closed.
					dropDown.Close();
					this.Color = colorArray[index];
				}
			};
			ToolStripControlHost host = new ToolStripControlHost(panel);
			host.Margin = Padding.Empty;
			host.Padding = Padding.Empty;
			dropDown.Padding = Padding.Empty;
			dropDown.Items.Add(host);
			dropDown.Closed += (s, ce) => dropDown.Dispose();
			dropDown.Show(this, new Point(0, this.Height));
		}

		/// <summary>
		/// i番目の色見本の位置（ColorColumn列で左上から行ごとに並べる）
		/// </summary>
		private Rectangle CellRectangle(int i)
		{
			return new Rectangle((i % colorColumn) * CellSize, (i / colorColumn) * CellSize, CellSize, CellSize);
		}

		/// <summary>
		/// 指定位置の色見本の番号（見本の外なら-1）
		/// </summary>
		internal int IndexAt(Point p)
		{
			// Negative points are rejected first because integer division truncates toward zero,
			// so -5 / 16 would give column 0.
			if (p.X < 0 || p.Y < 0)
				return -1;
			int column = p.X / CellSize;
			if (column >= colorColumn)
				return -1;
			// With 8 columns, (40, 20) is column 2, row 1, index 10, which returns -1 when only 10
			// colours exist.
			int index = (p.Y / CellSize) * colorColumn + column;
			return index < colorArray.Length ? index : -1;
		}
	}
}
