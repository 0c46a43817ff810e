/*
 * Imports three GDI functions for clipping: CreateRectRgn creates a rectangular region handle,
 * SelectClipRgn applies a copy of that region to a device context, and DeleteObject then frees the
 * handle.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.M3DUI.Win32API
{
    internal static class Gdi32
    {
        [DllImport("gdi32.dll", EntryPoint = "CreateRectRgn")]
        public static extern IntPtr CreateRectRgn(int left, int top, int right, int bottom);

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("gdi32.dll", EntryPoint = "SelectClipRgn")]
        public static extern int SelectClipRgn(IntPtr hDC, IntPtr hRgn);
    }
}
