/*
 * Replaces the native drawing of a NumericUpDown's spin buttons with flat buttons coloured by
 * state, and lays out the inner edit box and buttons itself. When the handle is created it picks
 * out the inner TextBox and button child, scales the button and arrow sizes, hooks the button
 * window's WM_PAINT through a NativeWindow and positions both children. Mouse overrides record
 * which button is under the pointer and which is pressed, and the paint handler reads those fields
 * to choose colours. It draws into an off-screen bitmap that is then copied to the window. A
 * shared controlMagnify flag stops layout from re-entering itself through OnTextBoxResize.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using MiraTo.M3DUI.Win32API;
using static System.Windows.Forms.NumericUpDown;


namespace MiraTo.M3DUI.CustomControls
{
	/// <summary>
	/// NumericUpDownコントロールをマイクロソフトのNumericUpDownを表示する
	/// </summary>
	public class CustomNumericUpDown : NumericUpDown
	{
		private const int DefaultButtonsWidth = 16;
		private const int DefaultArrowWidth = 5;
		/// <summary>
		/// Instance sizes start at the unscaled defaults and are replaced with scaled values in
		/// OnHandleCreated.
		/// </summary>
		private int defaultButtonsWidth = 16;
		private int defaultArrowWidth = 5;
		/// <summary>
		/// Initial arrow height is ceil(5 / 2.0) + 1 = 4; OnHandleCreated recomputes it from the
		/// scaled width without the extra 1, e.g. a width of 5 gives 3.
		/// </summary>
		private int defaultArrowHeight = (int)Math.Ceiling(DefaultArrowWidth / 2.0d)+1;
		/// <summary>
		/// Immutable colour set for one button state: fill, one-pixel frame and arrow lines.
		/// </summary>
		private class ButtonColors
		{
			public ButtonColors(Color background, Color border, Color arrow)
			{
				this.Background = background;
				this.Border = border;
				this.Arrow = arrow;
			}

			public Color Background { get; }
			public Color Border { get; }
			public Color Arrow { get; }
		}


		private enum ButtonID
		{
			None = 0,
			Up = 1,
			Down = 2
		}

		/// <summary>
		/// One colour set per state; the paint handler picks disabled first, then pressed, then
		/// hot, else normal.
		/// </summary>
		private static readonly ButtonColors DisabledButtonColors = new(Color.FromArgb(239, 239, 239), Color.FromArgb(217, 217, 217), Color.FromArgb(109, 109, 109));         // #EFEFEF, #D9D9D9, #6D6D6D
		private static readonly ButtonColors NormalButtonColors = new(Color.FromArgb(233, 233, 233), Color.FromArgb(172, 172, 172), Color.FromArgb(0, 0, 0));            // #E9E9E9, #ACACAC, #000000
		private static readonly ButtonColors HotButtonColors = new(Color.FromArgb(227, 240, 252), Color.FromArgb(126, 180, 234), Color.FromArgb(0, 0, 0));               // #E3F0FC, #7EB4EA, #000000
		private static readonly ButtonColors PressedButtonColors = new(Color.FromArgb(206, 229, 252), Color.FromArgb(86, 157, 229), Color.FromArgb(109, 109, 109));       // #CEE5FC, #569DE5, #6D6D6D

		/// <summary>
		/// Inner TextBox and spin-button child of the NumericUpDown, found in OnHandleCreated; both
		/// stay null until then.
		/// </summary>
		private Control upDownEdit;
		private Control upDownButtons;
		private UpDownButtonsWindow upDownButtonsWindow;
		/// <summary>
		/// Button under a held left mouse button and button under the pointer; read when the
		/// buttons are painted.
		/// </summary>
		private ButtonID pushed;
		private ButtonID mouseOver;

		#region Dispose

		~CustomNumericUpDown()
		{
			buttonImage?.Dispose();
			buttonImage = null;
		}

		/// <summary>
		/// Releases the off-screen button bitmap; the finalizer does the same.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			buttonImage?.Dispose();
			buttonImage = null;

			base.Dispose(disposing);
		}
		#endregion Dispose
		#region OnHandleCreated

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);

			// Of the NumericUpDown's children, the TextBox becomes upDownEdit and any other child
			// is taken as the spin buttons.
			foreach (Control c in Controls)
			{
				if (c is TextBox)
				{
					// 独立したプロパティに格納する
					upDownEdit = c;
				}
				else
				{
					upDownButtons = c;
				}
			}
			defaultButtonsWidth = M3DUIScale.ScaleControlSize(16);
			defaultArrowWidth = M3DUIScale.ScaleControlSize(5);
			defaultArrowHeight = (int)Math.Ceiling(defaultArrowWidth / 2.0d);
			// Hooks the buttons' window so its WM_PAINT goes to UpDownButtons_Paint instead of the
			// native drawing.
			upDownButtonsWindow = new UpDownButtonsWindow(upDownButtons);
			upDownButtonsWindow.Paint += UpDownButtons_Paint;
			PositionControls();

			// The bitmap starts at the button size that PositionControls has just set;
			// UpDownButtons_Paint recreates it when that size changes.
			buttonImage = new Bitmap(upDownButtons.Width, upDownButtons.Height, PixelFormat.Format24bppRgb);
			
			
		}

		#endregion OnHandleCreated
		#region OnLayout

		/// <summary>
		/// レイアウト
		/// </summary>
		/// <param name="e">LayoutEventArgs</param>
		protected override void OnLayout(LayoutEventArgs e)
		{
			// Layout before the handle exists is skipped, since the child references and scaled
			// sizes are set in OnHandleCreated.
			if (this.IsHandleCreated)
			{
				PositionControls();
			}
		}

		#endregion OnLayout
		#region OnTextBoxResize

		/// <summary>
		/// テキストボックスのサイズ変更時の処理をよけ
		/// ValueChanged が発生して、このイベントが発生し、PositionControls で TextBox のサイズを設定すると、
		/// ValueChanged が再度発生する。
		/// </summary>
		/// <param name="source">送信者</param>
		/// <param name="e">イベント情報</param>
		protected override void OnTextBoxResize(object source, EventArgs e)
		{
			// controlMagnify is true while PositionControls runs, so a resize it causes itself
			// returns here without calling back into it.
			if (controlMagnify)
			{
				return;
			}

			base.OnTextBoxResize(source, e);

			if (this.IsHandleCreated)
			{
				PositionControls();
			}
		}

		#endregion OnTextBoxResize
		#region OnMouseMove

		/// <summary>
		/// マウスのボタンなしで移動する
		/// </summary>
		/// <param name="e">MouseEventArgs</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// The hit test uses the screen-coordinate MousePosition, so it does not depend on
			// which control's coordinates the event carries.
			ButtonID buttonId = TestHitUpDownButtons(MousePosition);

			mouseOver = buttonId;
		}

		#endregion OnMouseMove
		#region OnMouseDown

		/// <summary>
		/// マウスダウン
		/// </summary>
		/// <param name="e">MouseEventArgs</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left)
			{
				// Only the left button marks a spin button as pressed; releasing any button clears
				// it in OnMouseUp.
				pushed = TestHitUpDownButtons(MousePosition);
			}
		}
		#endregion OnMouseDown
		#region OnMouseUp

		/// <summary>
		/// マウスアップ
		/// </summary>
		/// <param name="mevent">MouseEventArgs</param>
		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			base.OnMouseUp(mevent);
			pushed = ButtonID.None;
		}
		#endregion OnMouseUp
		#region OnMouseLeave

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
            mouseOver = ButtonID.None;
		}
		#endregion OnMouseLeave

		/// <summary>
		/// Follows the spin-button control's native handle: it attaches at once if the handle
		/// exists, otherwise when the handle is created, and detaches when the handle is destroyed.
		/// </summary>
		private class UpDownButtonsWindow : NativeWindow
		{
			private const int WM_PAINT = 0x000F;

			private Control control;

			public UpDownButtonsWindow(Control _control)
			{
				control = _control;

				if (control.IsHandleCreated)
				{
					AssignHandle(control.Handle);
					control.HandleDestroyed += Control_HandleDestroyed;
				}
				else
				{
					control.HandleCreated += Control_HandleCreated;
				}
			}

			public event PaintEventHandler Paint;

			private void Control_HandleCreated(object sender, EventArgs e)
			{
				control.HandleCreated -= Control_HandleCreated;
				AssignHandle(control.Handle);
				control.HandleDestroyed += Control_HandleDestroyed;
			}

			private void Control_HandleDestroyed(object sender, EventArgs e)
			{
				control.HandleDestroyed -= Control_HandleDestroyed;
				ReleaseHandle();
			}

			protected override void WndProc(ref Message m)
			{
				// Only WM_PAINT with a subscriber is taken over; every other message goes to the
				// native window procedure.
				if (m.Msg == WM_PAINT && Paint is not null)
				{
					// Mono gives no DC in WParam: its own painting runs first (it keeps the window's
					// invalid state), and the buttons are drawn over it through the control's Graphics.
					if (Type.GetType("Mono.Runtime") is not null)
					{
						base.WndProc(ref m);
						using (var monoGraphics = control.CreateGraphics())
						using (var e = new PaintEventArgs(monoGraphics, control.ClientRectangle))
							Paint(this, e);
						return;
					}
					// WM_PAINT
					User32.PAINTSTRUCT ps = new();
					var needEndPaint = false;

					IntPtr hDC;
					// A zero WParam is a normal paint, where BeginPaint supplies the DC and
					// EndPaint must follow; a nonzero WParam is a DC passed in by the sender and
					// is used as is.
					hDC = m.WParam == IntPtr.Zero
						? User32.BeginPaint(Handle, ref ps)
						: m.WParam;

					if (m.WParam == IntPtr.Zero)
					{
						m.WParam = hDC;
						needEndPaint = true;
					}

					Rectangle clipRect = control.ClientRectangle;
					// Clips drawing to the control's client area; the region is deleted after
					// painting.
					IntPtr hrgn = Gdi32.CreateRectRgn(clipRect.Left, clipRect.Top, clipRect.Right, clipRect.Bottom);
					Gdi32.SelectClipRgn(hDC, hrgn);

					Graphics g = null;
					try
					{
						g = Graphics.FromHdc(hDC);
						using (var e = new PaintEventArgs(g, clipRect))
						{
							// PaintEventArgs does not dispose a Graphics passed to it, so g is
							// disposed in finally.
							Paint(this, e);
						}
					}
					finally
					{
						g?.Dispose();
					}

					if (needEndPaint)
						User32.EndPaint(Handle, ref ps);

					Gdi32.DeleteObject(hrgn);
					// Returning without base.WndProc means the native spin buttons never draw
					// themselves; the message result is set to 1.
					m.Result = (IntPtr)1;
					return;
				}

				base.WndProc(ref m);
			}
		}

		private void UpDownButtons_Paint(object sender, PaintEventArgs e)
		{
			// The bitmap is recreated if the buttons were resized since it was made; if it is
			// null, drawing goes straight to e.Graphics.
			if (buttonImage != null && buttonImage.Size != upDownButtons.Size)
			{
				buttonImage.Dispose();
				buttonImage = new Bitmap(upDownButtons.Width, upDownButtons.Height, PixelFormat.Format24bppRgb);
			}

			Rectangle bounds = upDownButtons.ClientRectangle;
			Rectangle drawBounds = bounds;
			// Keeps a one-pixel margin around both buttons, which is framed later in the control
			// colour.
			drawBounds.Inflate(-1, -1);

			// Up button bounds
			int halfHeight = drawBounds.Height / 2;

			Graphics g = null;
			try
			{
				g = buttonImage is not null
					? Graphics.FromImage(buttonImage)
					: e.Graphics;


				// Up button drawing
				var ubutton = new Rectangle(drawBounds.Left, drawBounds.Top, drawBounds.Width, halfHeight);

				// Determine button colors
				var upColors = NormalButtonColors;
				// State priority: disabled beats pressed, and pressed beats hot.
				if (!Enabled)
					upColors = DisabledButtonColors;
				else if (pushed == ButtonID.Up)
					upColors = PressedButtonColors;
				else if (mouseOver == ButtonID.Up)
					upColors = HotButtonColors;

				using (var br = new SolidBrush(upColors.Background))
				{
					g.FillRectangle(br, new Rectangle(ubutton.Left, ubutton.Top, ubutton.Width, ubutton.Height));
				}

				using (var p = new Pen(upColors.Border))
				{
					// Width and height minus one keep the frame inside the button, because
					// DrawRectangle covers one pixel more than the given size.
					g.DrawRectangle(p, new Rectangle(ubutton.Left, ubutton.Top, ubutton.Width - 1, ubutton.Height - 1));
				}

				// Draw arrows
				using (var p = new Pen(upColors.Arrow))
				{
					// s is the arrow's bottom row and l, r its ends; e.g. a 9-row button at top 1
					// with arrow height 3 gives s = 3 + 1 + 2 = 6, so the arrow spans rows 4 to 6.
					var s = (ubutton.Height - defaultArrowHeight) / 2 + ubutton.Top + defaultArrowHeight-1;
					var l = (ubutton.Width - defaultArrowWidth) / 2 + ubutton.Left;
					var r = l + defaultArrowWidth-1;
					// Each row is two pixels narrower than the one below; with width 5 the rows
					// are 5 and 3 pixels, then l meets r and the centre column is drawn from s up
					// to the tip, ending the loop.
					for (var drawy = 0; drawy < defaultArrowHeight; drawy++)
					{
						if (l == r)
						{
							g.DrawLine(p, l, s, r, s - drawy);
							break;
						}
						else
						{
							g.DrawLine(p, l, s - drawy, r, s - drawy);
							l++;
							r--;
						}
					}
				}




				// Bottom Button
				var bottomButton = new Rectangle(drawBounds.Left, drawBounds.Top + halfHeight, drawBounds.Width, halfHeight);
				// Determine button colors
				var downColors = NormalButtonColors;
				if (!Enabled) downColors = DisabledButtonColors;
				else if (pushed == ButtonID.Down) downColors = PressedButtonColors;
				else if (mouseOver == ButtonID.Down) downColors = HotButtonColors;

				using (var br = new SolidBrush(downColors.Background))
				{
					g.FillRectangle(br, new Rectangle(bottomButton.Left, bottomButton.Top, bottomButton.Width, bottomButton.Height));
				}

				using (var p = new Pen(downColors.Border))
				{
					g.DrawRectangle(p, new Rectangle(bottomButton.Left, bottomButton.Top, bottomButton.Width - 1, bottomButton.Height - 1));
				}

				// Draw arrows
				using (var p = new Pen(downColors.Arrow))
				{
					// For the down arrow s is the top row and the rows shrink going down,
					// mirroring the up arrow.
					var s = (bottomButton.Height - defaultArrowHeight) / 2 + bottomButton.Top;
					var l = (bottomButton.Width - defaultArrowWidth) / 2 + bottomButton.Left;
					var r = l + defaultArrowWidth-1;
					for (var drawy = 0; drawy < defaultArrowHeight; drawy++)
					{
						if (l == r)
						{
							g.DrawLine(p, l, s, r, s + drawy);
							break;
							
						}
						else
						{
							g.DrawLine(p, l, s + drawy, r, s + drawy);
							l++;
							r--;
						}
					}
				}

				// dirty is both buttons plus the one-pixel margin; its Left and Top are 0, so
				// Right - 1 and Bottom - 1 serve as width and height for the frame.
				var dirty = Rectangle.Union(ubutton, bottomButton);
				dirty.Inflate(1, 1);
				g.DrawRectangle(SystemPens.Control, new Rectangle(dirty.Left, dirty.Top, dirty.Right - 1, dirty.Bottom - 1));

				// Each button is half the inner height, rounded down, so odd heights leave a row
				// below the frame; e.g. height 21 gives 19 inner rows, buttons of 9 rows,
				// dirty.Bottom 20, and row 20 is painted in BackColor.
				if (dirty.Bottom < bounds.Bottom)
				{
					using (var p = new Pen(BackColor))
						g.DrawLine(p, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
				}

				// Copies the finished bitmap to the window in one step when drawing went
				// off-screen.
				if (g != e.Graphics)
					e.Graphics.DrawImage(buttonImage, bounds, bounds, GraphicsUnit.Pixel);
			}
			finally
			{
				// Only the bitmap's Graphics is disposed; e.Graphics belongs to the caller.
				if (g != e.Graphics)
					g?.Dispose();
			}
		}

		/// <summary>
		/// 内部コントロールのサイズと配置を決定します
		/// </summary>
		private void PositionControls()
		{
			// Set for the whole layout and cleared in finally even if a bounds change throws, so
			// OnTextBoxResize can tell these resizes apart.
			controlMagnify = true;
			try
			{
				var damagedRect = Rectangle.Empty;
				var updownControlRect = Rectangle.Empty;
				var contentRect = new Rectangle(Point.Empty, ClientSize);
				var right = contentRect.Width;   // 右端（左基準）の算出

				var visualSyles = Application.RenderWithVisualStyles;

				BorderStyle border = BorderStyle;
				// A border takes 2 pixels on each side; the edit box gets the content width minus
				// the button width.
				int borderThickness = border == BorderStyle.None ? 0 : 2;
				contentRect.Inflate(-borderThickness, -borderThickness);
				// Position everything assuming UpDownAlign right
				if (upDownEdit != null)
				{
					damagedRect = contentRect;
					damagedRect.Size = new Size(contentRect.Width - defaultButtonsWidth, contentRect.Height);
				}
				if (upDownButtons != null)
				{
					// The buttons overlap the border by offset on the right, top and bottom: 1
					// with visual styles, 2 without, 0 with no border; e.g. ClientSize 120x23 with
					// a border, visual styles and button width 16 gives content (2,2,116,19), edit
					// (2,2,100,19) and buttons (103,1,16,21).
					int offset = visualSyles ? 1 : 2;
					if (border == BorderStyle.None)
						offset = 0;
					updownControlRect = new Rectangle(contentRect.Right - defaultButtonsWidth + offset, contentRect.Top - offset, defaultButtonsWidth, contentRect.Height + offset * 2);
				}
			

				LeftRightAlignment align = UpDownAlign;

				align = RtlTranslateLeftRight(align);
				// Left alignment, after RtlTranslateLeftRight flips it for right-to-left layout,
				// mirrors both rectangles across the client width: in the example above the
				// buttons move to X 1 and the edit box to X 18.
				if (align == LeftRightAlignment.Left)
				{
					updownControlRect.X = right - updownControlRect.Right;
					damagedRect.X = right - damagedRect.Right;
				}
				

				if (upDownEdit != null)
				{
					upDownEdit.Bounds = damagedRect;
				}
				if (upDownButtons != null)
				{
					upDownButtons.Bounds = updownControlRect;
					// Invalidate makes the buttons repaint through UpDownButtons_Paint at their
					// new size.
					upDownButtons.Invalidate();
				}
			}
			finally
			{
				controlMagnify = false;
			}
		}

		/// <summary>
		/// マウスのヒットをテストします
		/// </summary>
		/// <param name="mousePos">マウスの位置</param>
		/// <returns>ボタンを返します</returns>
		private ButtonID TestHitUpDownButtons(Point mousePos)
		{

			// SPIN button rect
			Rectangle upDownControlRect = upDownButtons.RectangleToScreen(upDownButtons.ClientRectangle);
			// The upper half gives Up and the lower half Down; in a 21-pixel-high rect, offsets 0
			// to 9 are Up and 10 to 20 are Down, and a point outside gives None.
			if (upDownControlRect.Contains(mousePos))
			{
				if (mousePos.Y >= upDownControlRect.Y + upDownControlRect.Height / 2)
				{
					return ButtonID.Down;
				}
				else
				{
					return ButtonID.Up;
				}
			}

			return ButtonID.None;
		}

		private bool controlMagnify;
		/// <summary>
		/// Off-screen 24-bit buffer that the buttons are drawn into before being copied to the
		/// window.
		/// </summary>
		private Bitmap buttonImage = null;
	}
}
