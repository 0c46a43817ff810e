/*
 * Declares P/Invoke entry points into Windows GDI for drawing lines and pixels straight onto a
 * device context, with the pen style and raster-operation constants they take.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;


namespace MiraTo.D2Model.Win32API
{
    internal class Gdi32
    {
        public const int PS_SOLID = 0;

        /// <summary>
        /// In XOR mode, drawing the same line twice restores the original pixels.
        /// </summary>
        public const int R2_XORPEN = 7;
        public const int R2_MERGEPEN = 15;

        [DllImport("Gdi32.dll")]
        public static extern int SetROP2(IntPtr hDC, int fnDrawMode);

        [DllImport("Gdi32.dll")]
        public static extern int GetROP2(IntPtr hDC);

        [DllImport("Gdi32.dll")]
        public static extern bool MoveToEx(IntPtr hdc, int X, int Y, ref Point lpPoint);

        [DllImport("Gdi32.dll")]
        public static extern bool LineTo(IntPtr hdc, int nXEnd, int nYEnd);

        [DllImport("Gdi32.dll")]
        public static extern int SetPixel(IntPtr hdc, int X, int Y, int crColor);

        /// <summary>
        /// The pen handle is released with DeleteObject once deselected; SelectObject returns the
        /// previous object for restoring.
        /// </summary>
        [DllImport("Gdi32.dll")]
        public static extern IntPtr CreatePen(int fnPenStyle, int nWidth, int crColor);

        [DllImport("Gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("Gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
    }
}
