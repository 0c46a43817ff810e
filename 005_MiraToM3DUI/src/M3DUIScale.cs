/*
 * Scales fonts, control geometry, cursors and form sizes for DPI and magnification. Until
 * Initialize runs, Enabled is false and every scaling method returns its input unchanged.
 * AutoFormScale scales the form font, then recursively scales the children before each parent,
 * then corrects the non-client size for DPI differences. Controls anchored right or bottom get a
 * ControlAutoLayout that records their original bounds. When the control's handle is created, it
 * restores the scaled gap to the parent's far edge and then removes itself. System metrics are
 * cached for each DPI.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MiraTo.M3DUI.Win32API;

namespace MiraTo.M3DUI
{
	public static class M3DUIScale
	{
		public static void Initialize(float magnification, uint primaryDpi, uint dpi)
		{
			Enabled = true;
			PrimaryDpi = primaryDpi;
			Dpi = dpi;
			// Example: primaryDpi 144, dpi 192 and magnification 2 give PrimaryScale 1.5, Scale 2,
			// ControlScale 2 and FontScale 2 / 1.5 ≈ 1.33.
			PrimaryScale = (float)PrimaryDpi / 96f;
			Scale = (float)Dpi / 96f;
			Magnification = magnification;
			ControlScale = magnification;
			FontScale = magnification / PrimaryScale;
			// Fills the metrics cache for both DPIs in advance.
			GetSystemMetrics(PrimaryDpi);
			GetSystemMetrics(Dpi);
		}

		/// <summary>倍率</summary>
		public static float Scale { get; private set; } = 1.0f;

		/// <summary>プライマリモニタ倍率</summary>
		public static float PrimaryScale { get; private set; } = 1.0f;

		/// <summary>倍率</summary>
		public static float Magnification { get; private set; } = 1.0f;
		/// <summary>倍率</summary>
		public static float FontScale { get; private set; } = 1.0f;
		/// <summary>倍率</summary>
		public static float ControlScale { get; private set; } = 1.0f;

		public static bool Enabled { get; private set; } = false;


		private static uint PrimaryDpi { get; set; } = 96;
		private static uint Dpi { get; set; } = 96;

		private struct SystemMetrics
		{
			public int CyCaption;
			public int CyFrame;
			public int CxFrame;
			public int PaddingBorder;
		}
		/// <summary>
		/// Keeps each pending layout reachable until its control's handle is created and it removes
		/// itself.
		/// </summary>
		private static List<ControlAutoLayout> autoLayoutControls = new List<ControlAutoLayout>();
		private static Dictionary<uint, SystemMetrics> systemMetricsFromDpi = new Dictionary<uint, SystemMetrics>();

		public static void SetMagnification(float magnification)
		{
			// Before Initialize, a new magnification is ignored.
			if (!Enabled) return;
			Magnification = magnification;
			ControlScale = magnification;
			FontScale = magnification / PrimaryScale;
		}

		/// <summary>
		/// フォントサイズを倍率に合わせて変更する
		/// </summary>
		/// <param name="font">元にするフォント</param>
		/// <returns>変更されたフォント</returns>
		public static Font AutoFontSize(Font font)
		{
			if (!Enabled) return font;
			// A scale of 1 returns the same instance; any other value returns a new Font that the
			// caller owns.
			if (FontScale == 1) return font;
			return new Font(
				font.FontFamily,
				font.Size * FontScale,
				font.Style,
				font.Unit,
				font.GdiCharSet,
				font.GdiVerticalFont);
		}
		/// <summary>
		/// コントロールサイズをスケールする
		/// </summary>
		/// <returns></returns>
		public static Size ScaleControlSize(Size src)
		{
			if (!Enabled) return src;
			var w = ScaleControlSize(src.Width);
			var h = ScaleControlSize(src.Height);
			return new Size(w, h);
		}
		/// <summary>
		/// コントロールサイズをスケールする
		/// </summary>
		/// <returns></returns>
		public static int ScaleControlSize(int src)
		{
			if (!Enabled) return src;
			// Rounds up, so 25 × 1.25 = 31.25 becomes 32.
			return (int)Math.Ceiling(src * ControlScale);
		}

		internal static void AutoFormScale(Form form)
		{
			if (!Enabled) return;
			if (FontScale != 1)
			{
				Font scaleFont = AutoFontSize(form.Font);
				form.Font = scaleFont;
			}
			AutoControlScale(form);
			AdjustNonClientSize(form);
		}
		/// <summary>
		/// ウィンドウの非クライアント領域はシステムによって自動的にスケールされるので、
		/// その分を補正する
		/// </summary>
		/// <param name="form"></param>
		internal static void AdjustNonClientSize(Form form)
		{
			if (!Enabled) return;
			// When both DPIs are equal, there is no metric difference to apply.
			if (PrimaryDpi == Dpi)
			{
				// プライマリモニタで表示する時には手動で補正しない
				return;
			}
			var primarySysMetrics = GetSystemMetrics(PrimaryDpi);
			var currentSysMetrics = GetSystemMetrics(Dpi);
			if (primarySysMetrics.CyCaption != currentSysMetrics.CyCaption)
			{
				// The caption difference is added once. Frame and padding differences are doubled
				// because they appear on both sides.
				form.Height += (currentSysMetrics.CyCaption - primarySysMetrics.CyCaption);
			}
			if (primarySysMetrics.CyFrame != currentSysMetrics.CyFrame)
			{
				form.Height += (currentSysMetrics.CyFrame - primarySysMetrics.CyFrame) * 2;
			}
			if (primarySysMetrics.PaddingBorder != currentSysMetrics.PaddingBorder)
			{
				form.Height += (currentSysMetrics.PaddingBorder - primarySysMetrics.PaddingBorder) * 2;
			}

			if (primarySysMetrics.CxFrame != currentSysMetrics.CxFrame)
			{
				form.Width += (currentSysMetrics.CxFrame - primarySysMetrics.CxFrame) * 2;
			}
			if (primarySysMetrics.PaddingBorder != currentSysMetrics.PaddingBorder)
			{
				form.Width += (currentSysMetrics.PaddingBorder - primarySysMetrics.PaddingBorder) * 2;
			}
		}
		internal static void AutoControlScale(Control control)
		{
			if (!Enabled)
			{
				return;
			}
			if (ControlScale == 1f)
			{
				return;
			}
			// Children of a NumericUpDown are not visited; the control itself is still scaled.
			if (!(control is NumericUpDown))
			{
				// The child list is copied before iterating.
				control.Controls.Cast<Control>().ToList().ForEach(delegate (Control child)
				{
					AutoControlScale(child);
				});
			}
			// Children are scaled before their parent, so a child's ControlAutoLayout records the
			// parent's client size before the parent itself is resized.
			AutoScale(control, ControlScale);
		}
		/// <summary>
		/// カーソルの大きさを拡大率に合わせて変更したものを返す
		/// </summary>
		/// <param name="srcCursor">元にするカーソル</param>
		/// <returns>変更されたカーソル</returns>
		internal static Cursor ScaleCursor(Cursor srcCursor)
		{
			if (!Enabled)
			{
				return srcCursor;
			}
			double magnification = Magnification;
			if (magnification == 1)
			{
				return srcCursor;
			}
			// The cursor is redrawn from a 32×32 base; a magnification of 1.5 gives 48×48, and a
			// hotspot of (10, 5) becomes (15, 8), since 7.5 rounds away from zero.
			Size size = new Size(32, 32);
			int width = (int)Math.Round(size.Width * magnification, MidpointRounding.AwayFromZero);
			int height = (int)Math.Round(size.Height * magnification, MidpointRounding.AwayFromZero);
			using (Bitmap image = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				using (var g = Graphics.FromImage(image))
				{
					srcCursor.DrawStretched(g, new Rectangle(0, 0, width, height));
				}
				nint hicon = image.GetHicon();
				User32.IconInfo iconinfo = new User32.IconInfo();
				User32.GetIconInfo(hicon, ref iconinfo);
				iconinfo.xHotspot = (int)(Math.Round(srcCursor.HotSpot.X * magnification, MidpointRounding.AwayFromZero));
				iconinfo.yHotspot = (int)(Math.Round(srcCursor.HotSpot.Y * magnification, MidpointRounding.AwayFromZero));
				// fIcon set to false makes CreateIconIndirect build a cursor that uses the
				// hotspot, not an icon.
				iconinfo.fIcon = false;
				return new Cursor(User32.CreateIconIndirect(ref iconinfo));
			}
		}


		private static SystemMetrics GetSystemMetrics(uint dpi)
		{
			// Each DPI's metrics are computed only once and then reused.
			if (systemMetricsFromDpi.TryGetValue(dpi, out var systemMetrics))
				return systemMetrics;

			systemMetrics = new SystemMetrics();
			try
			{
				systemMetrics.CyCaption = User32.GetSystemMetricsForDpi(User32.SM_CYCAPTION, dpi);
				systemMetrics.CyFrame = User32.GetSystemMetricsForDpi(User32.SM_CYSIZEFRAME, dpi);
				systemMetrics.CxFrame = User32.GetSystemMetricsForDpi(User32.SM_CXSIZEFRAME, dpi);
				systemMetrics.PaddingBorder = User32.GetSystemMetricsForDpi(User32.SM_CXPADDEDBORDER, dpi);
			}
			catch
			{
				// If the per-DPI call throws, the metrics at the system DPI are scaled linearly by
				// dpi / 96, so a 20-pixel caption at 144 DPI becomes 30.
				float dpiScale = (float)dpi / (float)96;
				int cyCaption = User32.GetSystemMetrics(User32.SM_CYCAPTION);
				systemMetrics.CyCaption = (int)Math.Round(cyCaption * dpiScale);
				int cyFrame = User32.GetSystemMetrics(User32.SM_CYSIZEFRAME);
				systemMetrics.CyFrame = (int)Math.Round(cyFrame * dpiScale);
				int cxFrame = User32.GetSystemMetrics(User32.SM_CXSIZEFRAME);
				systemMetrics.CxFrame = (int)Math.Round(cxFrame * dpiScale);
				int paddingBorder = User32.GetSystemMetrics(User32.SM_CXPADDEDBORDER);
				systemMetrics.PaddingBorder = (int)Math.Round(paddingBorder * dpiScale);
			}
			systemMetricsFromDpi.Add(dpi, systemMetrics);
			return systemMetrics;
		}


		private static void AutoScale(Control control, float scale)
		{
			// メニューストリップの場合はイメージサイズを自動的に調整する
			if (Magnification != 1f && control is MenuStrip)
			{
				var menu = (MenuStrip)control;
				// Menu images are scaled only when the magnification differs from 1.
				menu.ImageScalingSize = ScaleControlSize(menu.ImageScalingSize);
			}

			//解像度変更に伴う座標及びサイズの自動調整
			bool autoChangeWidth = true;
			bool autoChangeHeight = true;
			// Any control anchored right or bottom is registered, so its distance to the parent's
			// far edge can be fixed after its handle is created.
			if ((control.Anchor & (AnchorStyles.Right | AnchorStyles.Bottom)) != AnchorStyles.None)
			{
				var autoControlAlignment = new ControlAutoLayout(control, scale);
				autoControlAlignment.Disposed += ControlAutoLayout_Disposed;
				autoLayoutControls.Add(autoControlAlignment);
			}
			// Left is scaled unless the control is anchored Right without Left; in that case
			// ControlAutoLayout positions it. Top follows the same rule with Bottom.
			if ((control.Anchor & (AnchorStyles.Left | AnchorStyles.Right)) != AnchorStyles.Right)
			{
				control.Left = (int)Math.Round(control.Left * scale);
			}
			if ((control.Anchor & (AnchorStyles.Top | AnchorStyles.Bottom)) != AnchorStyles.Bottom)
			{
				control.Top = (int)Math.Round(control.Top * scale);
			}
			// NumericUpDown, ComboBox and single-line TextBox keep their height, and AutoSize
			// controls keep both dimensions.
			if ((control is NumericUpDown) || (control is ComboBox))
			{
				autoChangeHeight = false;
			}
			else if (control is TextBox)
			{
				if (!((TextBox)control).Multiline)
				{
					autoChangeHeight = false;
				}
			}
			else if (control.AutoSize)
			{
				autoChangeWidth = false;
				autoChangeHeight = false;
			}
			if (!autoChangeWidth && !autoChangeHeight)
			{
				return;
			}
			Size clientSize = control.ClientSize;
			// A dimension anchored on both sides is not scaled here, because ControlAutoLayout
			// stretches it. For example, a 100×20 client area at scale 1.25 becomes 125×25.
			if (autoChangeWidth && (control.Anchor & (AnchorStyles.Left | AnchorStyles.Right)) != (AnchorStyles.Left | AnchorStyles.Right))
			{
				clientSize.Width = (int)Math.Ceiling(clientSize.Width * scale);
			}
			if (autoChangeHeight && (control.Anchor & (AnchorStyles.Top | AnchorStyles.Bottom)) != (AnchorStyles.Top | AnchorStyles.Bottom))
			{
				clientSize.Height = (int)Math.Ceiling(clientSize.Height * scale);
			}
			if (control.ClientSize != clientSize)
			{
				control.ClientSize = clientSize;
			}
		}

		private static void ControlAutoLayout_Disposed(object sender, EventArgs e)
		{
			var targetControl = (ControlAutoLayout)sender;
			// Unsubscribes before removing, so the list no longer refers to the finished layout.
			targetControl.Disposed -= ControlAutoLayout_Disposed;
			autoLayoutControls.Remove(targetControl);
		}

		private class ControlAutoLayout : IDisposable
		{
			public event EventHandler Disposed;

			private float scale;
			private Control targetControl;
			private readonly Rectangle defaultBounds;
			private readonly Size defaultParentClientSize;

			public ControlAutoLayout(Control control, float scale)
			{
				this.scale = scale;
				this.targetControl = control;
				this.defaultBounds = control.Bounds;
				// The control must already have a parent, because the parent's client size is read
				// here.
				this.defaultParentClientSize = control.Parent.ClientSize;
				targetControl.HandleCreated += Control_HandleCreated;
			}
			public void Dispose()
			{
				targetControl.HandleCreated -= Control_HandleCreated;
				targetControl = null;
				Disposed?.Invoke(this, EventArgs.Empty);
			}

			/// <summary>
			/// Example: an original parent width of 400 and a control right edge of 380 give a gap
			/// of 20, which becomes 30 at scale 1.5. With a new parent width of 600, a control
			/// anchored left and right at Left 15 gets Width 600 − 30 − 15 = 555.
			/// </summary>
			private void Control_HandleCreated(object sender, EventArgs e)
			{
				var parentControl = targetControl.Parent;
				if ((targetControl.Anchor & AnchorStyles.Right) == AnchorStyles.Right)
				{
					// Right固定ならばリサイズによって位置を調整
					var rightInterval = defaultParentClientSize.Width - this.defaultBounds.Right;
					rightInterval = (int)Math.Round(rightInterval * scale);
					if ((targetControl.Anchor & AnchorStyles.Left) == AnchorStyles.Left)
					{
						// Left固定なら幅を調整
						targetControl.Width = parentControl.ClientSize.Width - rightInterval - targetControl.Left;
					}
					else
					{
						// Rightのみ固定なら座標を調整
						targetControl.Left = parentControl.ClientSize.Width - rightInterval - targetControl.Width;
					}
				}
				if ((targetControl.Anchor & AnchorStyles.Bottom) == AnchorStyles.Bottom)
				{
					// Bottom固定ならばリサイズによって位置を調整
					var bottomInterval = defaultParentClientSize.Height - this.defaultBounds.Bottom;
					bottomInterval = (int)Math.Round(bottomInterval * scale);
					if ((targetControl.Anchor & AnchorStyles.Top) == AnchorStyles.Top)
					{
						// Top固定なら高さを調整
						targetControl.Height = parentControl.ClientSize.Height - bottomInterval - targetControl.Top;
					}
					else
					{
						// Bottomのみ固定なら座標を調整
						targetControl.Top = parentControl.ClientSize.Height - bottomInterval - targetControl.Height;
					}
				}
				// The layout runs once, on the first handle creation. Dispose then detaches the
				// handler and raises Disposed so M3DUIScale removes this entry.
				Dispose();
			}
		}
	}
}
