/*
 * Declares the native entry points the viewer calls with IntPtr handles: WGL context and font-list
 * calls, GDI buffer swap and object selection, Sleep, immediate-mode OpenGL drawing, texture
 * upload, global-memory helpers and user32 window subclassing. The texture declarations take int
 * enums, and their constants are declared next to them.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
	/// <summary>
	/// Win32 and OpenGL entry points that the viewer calls with IntPtr handles (Module1 declares
	/// the same functions with typed handles).
	/// </summary>
	internal static class Gdi32
	{
		/// <summary>
		/// OpenGL calls act on the context that is current on the calling thread, so wglMakeCurrent
		/// has to come first.
		/// </summary>
		[DllImport("opengl32.dll")]
		public static extern int wglMakeCurrent(IntPtr hdc, IntPtr hglrc);

		[DllImport("opengl32.dll")]
		public static extern IntPtr wglCreateContext(IntPtr hdc);

		[DllImport("opengl32.dll")]
		public static extern int wglDeleteContext(IntPtr hglrc);

		[DllImport("opengl32.dll")]
		public static extern int wglUseFontBitmapsW(IntPtr hdc, uint first, uint count, uint listBase);

		[DllImport("gdi32.dll")]
		public static extern int SwapBuffers(IntPtr hdc);

		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr h);

		[DllImport("gdi32.dll")]
		public static extern int DeleteObject(IntPtr ho);

		[DllImport("kernel32.dll")]
		public static extern void Sleep(uint milliseconds);

		/// <summary>
		/// Vertices and colours are sent between glBegin and glEnd, with mode such as GL_LINES or
		/// GL_QUADS.
		/// </summary>
		[DllImport("opengl32.dll")]
		public static extern void glBegin(uint mode);

		[DllImport("opengl32.dll")]
		public static extern void glEnd();

		[DllImport("opengl32.dll")]
		public static extern void glVertex3d(double x, double y, double z);

		[DllImport("opengl32.dll")]
		public static extern void glRasterPos3d(double x, double y, double z);

		[DllImport("opengl32.dll")]
		public static extern void glCallList(uint list);

		[DllImport("opengl32.dll")]
		public static extern void glDeleteLists(uint list, int range);

		[DllImport("opengl32.dll")]
		public static extern void glColor3ub(byte red, byte green, byte blue);

		[DllImport("opengl32.dll")]
		public static extern void glColor3d(double red, double green, double blue);
	}

	/// <summary>
	/// OpenGL texture entry points and enum values, with int parameters as the texture code passes them.
	/// </summary>
	internal static class OpenGL
	{
		public const int GL_TEXTURE_2D = 0x0DE1;
		public const int GL_UNSIGNED_BYTE = 0x1401;
		public const int GL_RGB = 0x1907;
		public const int GL_RGBA = 0x1908;
		/// <summary>
		/// GL_BGR_EXT lets rows in DIB byte order (blue, green, red) be uploaded without swapping
		/// channels.
		/// </summary>
		public const int GL_BGR_EXT = 0x80E0;

		[DllImport("opengl32.dll")]
		public static extern void glBindTexture(int target, uint texture);

		[DllImport("opengl32.dll")]
		public static extern void glTexCoord2d(double s, double t);

		/// <summary>
		/// The call updates a region of the texture already bound to target. pixels must hold width
		/// * height pixels in format and type.
		/// </summary>
		[DllImport("opengl32.dll")]
		public static extern unsafe void glTexSubImage2D(int target, int level, int xoffset, int yoffset, int width, int height, int format, int type, void* pixels);
	}

	/// <summary>
	/// Unmanaged memory for the vertex, normal, colour and texture-coordinate buffers of the shapes.
	/// </summary>
	internal static unsafe partial class NativeMethods
	{
		public static void* Allocate(ulong size)
		{
			// AllocHGlobal does not zero the block and throws OutOfMemoryException rather than
			// returning null.
			return Marshal.AllocHGlobal(new IntPtr((long)size)).ToPointer();
		}

		public static void Free(void* memory)
		{
			// Free accepts null and does nothing, so a buffer that was never allocated can be
			// passed in.
			if (memory != null)
			{
				Marshal.FreeHGlobal(new IntPtr(memory));
			}
		}
	}
}

namespace MiraTo.D3Viewer.Core.Win32API
{
	/// <summary>
	/// user32 window subclassing used by MouseEventHooker.
	/// </summary>
	internal static class User32
	{
		public const int GWL_WNDPROC = -4;
		/// <summary>
		/// The MK_ values are the key and button bits in the low word of wParam for mouse messages.
		/// </summary>
		public const int MK_LBUTTON = 0x0001;
		public const int MK_RBUTTON = 0x0002;
		public const int MK_SHIFT = 0x0004;
		public const int MK_CONTROL = 0x0008;
		public const int MK_MBUTTON = 0x0010;
		public const int MK_XBUTTON1 = 0x0020;
		public const int MK_XBUTTON2 = 0x0040;

		/// <summary>
		/// A delegate handed to native code as a window procedure must stay referenced from managed
		/// code while the window can still call it.
		/// </summary>
		public delegate IntPtr WndProcDelegate(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// SetWindowLongA returns the previous value. With GWL_WNDPROC that is the old window
		/// procedure, which the IntPtr overload below can set back.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr SetWindowLongA(IntPtr hWnd, int nIndex, WndProcDelegate newProc);

		[DllImport("user32.dll")]
		public static extern IntPtr SetWindowLongA(IntPtr hWnd, int nIndex, IntPtr newProc);

		/// <summary>
		/// Passes a message on to the saved previous window procedure and returns its result.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr CallWindowProcA(IntPtr prevWndFunc, IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
	}
}
