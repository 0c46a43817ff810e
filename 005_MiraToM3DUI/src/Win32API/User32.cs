/*
 * Declares the user32 entry points and constants that the UI code calls through P/Invoke, with
 * struct layouts that match the native ones so they can be passed by reference.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.M3DUI.Win32API
{
    /// <summary>
    /// Raw user32 calls for painting, window styles, scroll bars, cursors and DPI-aware system
    /// metrics.
    /// </summary>
    internal static class User32
    {
        /// <summary>
        /// Indexes for GetSystemMetrics and GetSystemMetricsForDpi: the caption height, the
        /// sizing-frame width and height, and the padded border added to the frame.
        /// </summary>
        public const int SM_CYCAPTION = 4;
        public const int SM_CXSIZEFRAME = 32;
        public const int SM_CYSIZEFRAME = 33;
        public const int SM_CXPADDEDBORDER = 92;

        /// <summary>Window messages.</summary>
        public static class WM
        {
            /// <summary>
            /// WM_NCCALCSIZE is sent when a window's client area is computed from its outer size.
            /// </summary>
            public const int NCCALCSIZE = 0x0083;
        }

        /// <summary>GetWindowLong indexes.</summary>
        public static class GWL
        {
            /// <summary>
            /// Passed to GetWindowLong and SetWindowLong to read or write the window style bits,
            /// such as WS.HSCROLL.
            /// </summary>
            public const int STYLE = -16;
        }

        /// <summary>Window styles.</summary>
        [Flags]
        public enum WS : uint
        {
            /// <summary>
            /// Declared as uint so the bit fits; combining it with the int from GetWindowLong needs
            /// a cast.
            /// </summary>
            HSCROLL = 0x00100000,
        }

        /// <summary>ShowScrollBar bars.</summary>
        public static class SB
        {
            public const int HORZ = 0;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        /// <summary>
        /// BeginPaint fills this struct and EndPaint takes it back unchanged. The bool fields
        /// marshal as 4-byte Win32 BOOLs, and rgbReserved must be exactly 32 bytes for the layout
        /// to match.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PAINTSTRUCT
        {
            public IntPtr hdc;
            public bool fErase;
            public RECT rcPaint;
            public bool fRestore;
            public bool fIncUpdate;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] rgbReserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct IconInfo
        {
            /// <summary>
            /// When fIcon is false the handle is a cursor, and xHotspot and yHotspot give its
            /// hotspot.
            /// </summary>
            public bool fIcon;
            public int xHotspot;
            public int yHotspot;
            public IntPtr hbmMask;
            public IntPtr hbmColor;
        }

        [DllImport("user32.dll")]
        public static extern int GetSystemMetrics(int nIndex);

        /// <summary>
        /// Only on Windows 10 1607 and later; callers fall back to GetSystemMetrics when the entry
        /// point is missing.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetSystemMetricsForDpi(int nIndex, uint dpi);

        /// <summary>
        /// Each BeginPaint must be followed by EndPaint on the same window with the same
        /// PAINTSTRUCT.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr BeginPaint(IntPtr hWnd, ref PAINTSTRUCT lpPaint);

        [DllImport("user32.dll")]
        public static extern bool EndPaint(IntPtr hWnd, ref PAINTSTRUCT lpPaint);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        public static extern bool ShowScrollBar(IntPtr hWnd, int wBar, int bShow);

        [DllImport("user32.dll")]
        public static extern bool GetIconInfo(IntPtr hIcon, ref IconInfo piconinfo);

        /// <summary>
        /// The returned handle is owned by the caller (a Cursor made from it).
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr CreateIconIndirect(ref IconInfo piconinfo);
    }
}
