/*
 * Holds two shared fonts, one for controls and one for menus, each created once when the class is
 * first used. It also provides helpers that set anti-aliased, grid-fitted text rendering and that
 * assign the control font to a control.
 */
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DUI.Win32API;

namespace MiraTo.M3DUI
{
	public static class M3DUIControlFont
	{
		private static readonly System.Drawing.Font ControlFont = new System.Drawing.Font("MS UI Gothic", 9, System.Drawing.FontStyle.Regular);
		public static System.Drawing.Font DefaultFont
		{
			get { return ControlFont; }
		}

		private static readonly System.Drawing.Font MenuFont = new System.Drawing.Font("Yu Gothic UI", 9f, FontStyle.Regular);
		public static System.Drawing.Font DefautMenuFont
		{
			get { return MenuFont; }
		}

		// 高精度で文字を描画
		public static void SetTextRenderingHint(System.Drawing.Graphics g)
		{
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
		}
		// Windows10上で汚く描画されるフォントを回避する
		public static void SetApplicationFont(Control control)
		{
			// Yu Gothic → MSUIGothic に変更
			control.Font = ControlFont;
		}
	}
}
