/*
 * Measures display DPI once at startup and then scales drawing sizes, line widths and fonts by the
 * current magnification. Initialize must run once. It looks up the given screen's effective DPI
 * through MonitorFromPoint and GetDpiForMonitor and reads the primary display's logical DPI
 * through GetDeviceCaps, falling back to 96. If the screen lookup fails, it uses the primary
 * value, and it hands both values to M3DUIScale. The scale properties read back from M3DUIScale,
 * and SetMagnification updates it and raises Changed. The conversion helpers multiply by
 * Magnification, and the integer ones round halves away from zero.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MiraTo.M3DApp.Win32API;
using MiraTo.M3DUI;


namespace MiraTo.M3DApp
{
    /// <summary>
    ///	M3D Measure アプリケーションクラス
    /// </summary>
    public static class M3DApplicationScale
    {
        /// <summary>
        /// MonitorFromPoint: 該当モニタが無い場合はNULLを返す
        /// </summary>
        private const int MONITOR_DEFAULTTONULL = 0;

        /// <summary>
        /// GetDpiForMonitor: 有効DPI
        /// </summary>
        private const int MDT_EFFECTIVE_DPI = 0;

        /// <summary>
        /// GetDeviceCaps: 水平方向の論理DPI
        /// </summary>
        private const int LOGPIXELSX = 88;


        /// <summary>
        /// スケール変更イベント
        /// </summary>
        public static EventHandler Changed;


        /// <summary>
        /// プライマリディスプレイのスケールを取得します。
        /// </summary>
        public static float PrimaryScale => M3DUIScale.PrimaryScale;


        /// <summary>
        /// 画面描画倍率(拡大・縮小など)を取得します。
        /// </summary>
        public static float Magnification => M3DUIScale.Magnification;


        /// <summary>
        /// フォント描画装飾時に見栄えが悪いので、こちらの魔改造倍率を使ってフォントを表示すること。
        /// </summary>
        public static float FontScale => M3DUIScale.FontScale;


        /// <summary>
        /// 初期化を実行したかどうかを判定する
        /// </summary>
        private static bool Initialized { get; set; } = false;

        /// <summary>
        /// PreserveSig = false turns a failing HRESULT into a thrown exception, which is what lets
        /// the callers of GetDPI catch it and fall back.
        /// </summary>
        [DllImport("SHCore.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern void GetDpiForMonitor(IntPtr hmonitor, int dpiType, ref uint dpiX, ref uint dpiY);



        /// <summary>
        /// 初期化。
        /// </summary>
        public static void Initialize(Screen screen, float magnification)
        {
            // Initialization happens once. The flag is set before the DPI lookups, so even a call
            // whose lookups fail makes any later call throw.
            if (Initialized)
            {
                throw new InvalidOperationException();
            }
            Initialized = true;

            uint? dpi = null;
            uint? primaryDpi = null;

            if (screen != null)
            {
                // A null screen or a failed monitor lookup leaves dpi null; the exception is
                // swallowed.
                try { dpi = GetDPI(screen); } catch { }
            }

            // Any failure reading the primary DPI falls back to 96, so primaryDpi always has a
            // value below.
            try { primaryDpi = GetPrimaryDPI(); } catch { primaryDpi = 96; }

            if (!dpi.HasValue)
            {
                // Example: with no screen given and a primary DPI of 144, M3DUIScale receives 144
                // for both values.
                dpi = primaryDpi.Value;
            }

            M3DUIScale.Initialize(magnification, primaryDpi.Value, dpi.Value);
        }


        /// <summary>
        /// Screenに対するスケールを返します。
        /// </summary>
        public static float GetScale(Screen screen)
        {
            try
            {
                // 96 DPI counts as scale 1.0, so 144 DPI returns 1.5 and 120 returns 1.25. This
                // works whether or not Initialize has run.
                return (float)GetDPI(screen) / 96;
            }
            catch { }

            try
            {
                // Second choice when the screen's monitor cannot be resolved; if both lookups
                // throw, the result is 1.0.
                return (float)GetPrimaryDPI() / 96;
            }
            catch { }

            return 1.0f;
        }


        /// <summary>
        /// 画面のdpiを返します。
        /// </summary>
        private static uint GetDPI(Screen screen)
        {
            // Locates the monitor from the screen's top-left corner. With MONITOR_DEFAULTTONULL, a
            // point outside every monitor yields a zero handle instead of the nearest monitor.
            var hMonitor = User32.MonitorFromPoint(new User32.POINT { x = screen.Bounds.X, y = screen.Bounds.Y }, MONITOR_DEFAULTTONULL);
            //スケールの取得
            if (hMonitor != IntPtr.Zero)
            {
                uint dpiX = 0, dpiY = 0;
                GetDpiForMonitor(hMonitor, MDT_EFFECTIVE_DPI, ref dpiX, ref dpiY);

                // Only the horizontal DPI is returned; dpiY is ignored.
                return dpiX;
            }
            throw new Exception();
        }


        /// <summary>
        /// プライマリーディスプレイ(Win32API)のdpiを返します。
        /// </summary>
        private static uint GetPrimaryDPI()
        {
            var hdc = IntPtr.Zero;
            try
            {
                // A DC for the whole screen; the finally block releases it even when GetDeviceCaps
                // throws.
                hdc = User32.GetDC(IntPtr.Zero);
                return (uint)Gdi32.GetDeviceCaps(hdc, LOGPIXELSX);
            }
            finally
            {
                if (hdc != IntPtr.Zero)
                {
                    User32.ReleaseDC(IntPtr.Zero, hdc);
                }
            }
        }



        /// <summary>
        /// 画面描画倍率(拡大・縮小など)を設定します。
        /// </summary>
        /// <param name="value"></param>
        public static void SetMagnification(float value)
        {
            // Assigning the current value does nothing and raises no event. Changed is a public
            // delegate field, invoked with a null sender.
            if (Magnification != value)
            {
                M3DUIScale.SetMagnification(value);
                Changed?.Invoke(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 指定したフォントのスケールが100%なフォントを返す(あとはM3DUIScale.Stretchに渡して使って下さい)
        /// </summary>
        public static Font ScaleFont(Font font)
        {
            return M3DUIScale.AutoFontSize(font);
        }

        /// <summary>
        /// 拡大縮小のフォント版
        /// </summary>
        public static Font MagnifyFont(Font font)
        {
            // Example: a 9 pt font at magnification 1.5 becomes 13.5 pt; family, style, unit and
            // GDI attributes are kept.
            float emSize = (float)(font.Size * Magnification);
            return new Font(font.FontFamily, emSize, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
        }


        /// <summary>
        /// G2Dの線の太さ(内部精度)から実際の描画線幅(整数化)へ変換
        /// </summary>
        public static int GetLineDrawingWidth(int srcWidth)
        {
            // Example at magnification 1.25: width 3 gives 3.75, rounded to 4, and width 2 gives
            // exactly 2.5, which rounds away from zero to 3.
            return (int)Math.Round(srcWidth * Magnification, MidpointRounding.AwayFromZero);
        }


        /// <summary>
        /// G2Dの線の太さ(内部精度)から実際の描画線幅へ変換
        /// </summary>
        public static float GetLineDrawingWidthF(float srcWidth)
        {
            return srcWidth * Magnification;
        }


        /// <summary>
        /// G2Dの図形のサイズ(内部精度)から実際の描画サイズ(整数化)へ変換
        /// </summary>
        public static Size GetFigureDrawingSize(Size srcSize)
        {
            // Each side is rounded on its own; for example, 5×3 at 1.5 gives 7.5×4.5, which
            // becomes 8×5.
            int newW = (int)Math.Round(srcSize.Width * Magnification, MidpointRounding.AwayFromZero);         
            int newH = (int)Math.Round(srcSize.Height * Magnification, MidpointRounding.AwayFromZero);         
            return new Size(newW, newH);
        }


        /// <summary>
        /// G2Dの図形のサイズ(内部精度)から実際の描画サイズ(整数化)へ変換
        /// </summary>
        public static int GetFigureDrawingSize(int srcSize)
        {
           return (int)Math.Round(srcSize * Magnification, MidpointRounding.AwayFromZero);         
        }


        /// <summary>
        /// G2Dの図形のサイズ(内部精度)から実際の描画サイズへ変換
        /// </summary>
        public static float GetFigureDrawingSizeF(float srcSize)
        {
           // Unrounded variant, for callers that draw with fractional sizes.
           return srcSize * Magnification;         
        }


        /// <summary>
        /// G2Dの図形のサイズ(内部精度)から実際の描画サイズへ変換
        /// </summary>
        public static double GetFigureDrawingSizeD(double srcSize)
        {
           return srcSize * Magnification;         
        }


        /// <summary>
        /// ProfileChartの線の太さ(内部精度)から実際の描画線幅(整数化)へ変換
        /// </summary>
        public static int GetProfileChartLineDrawingWidth(int srcWidth)
        {
            // Same formula and rounding as GetLineDrawingWidth.
            return (int)Math.Round(srcWidth * Magnification, MidpointRounding.AwayFromZero);
        }


        /// <summary>
        /// ProfileChartの線の太さ(内部精度)から実際の描画線幅へ変換
        /// </summary>
        public static float GetProfileChartLineDrawingWidthF(float srcWidth)
        {
            return srcWidth * Magnification;
        }


        /// <summary>
        /// ProfileChartの図形のサイズ(内部精度)から実際の描画サイズ(整数化)へ変換
        /// </summary>
        public static Size GetProfileChartFigureDrawingSize(Size srcSize)
        {
            // Same computation as GetFigureDrawingSize(Size).
            int newW = (int)Math.Round(srcSize.Width * Magnification, MidpointRounding.AwayFromZero);         
            int newH = (int)Math.Round(srcSize.Height * Magnification, MidpointRounding.AwayFromZero);         
            return new Size(newW, newH);
        }


        /// <summary>
        /// ProfileChartの図形のサイズ(内部精度)から実際の描画サイズ(整数化)へ変換
        /// </summary>
        public static int GetProfileChartFigureDrawingSize(int srcSize)
        {
           return (int)Math.Round(srcSize * Magnification, MidpointRounding.AwayFromZero);         
        }
    }
}
