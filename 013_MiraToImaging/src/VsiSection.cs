/*
 * Holds the result of a native call that reads a channel of an image along the line between two
 * points, kept in a struct that the native library fills and frees. GetSection checks the end
 * points, frees any earlier result, zeroes the struct and lets the library refill it. Dispose
 * frees and zeroes the same way, so an instance can be reused.
 */
using System;
using System.Runtime.InteropServices;
using MiraTo.Win32;
using MiraTo.D2Figure;

namespace MiraTo.Imaging
{
	public class VsiSection : IDisposable
	{
		/// <summary>
		/// Pack = 1 and the field order must match the native layout, because this struct is passed
		/// by ref to the native calls.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal unsafe struct _VsiSection
		{
			public int* Section;
			public VsPoint* Position;
			public int Count;
			public int Start;
			public int End;
			public bool IsXAxis;
		}

		/// <summary>
		/// Its pointers come from the native library and are released only through VsiFreeSection.
		/// </summary>
		internal _VsiSection section;

		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void VsiFreeSection(ref _VsiSection pSection);

		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void VsiGetSection(IntPtr pImageData, int x1, int y1, int x2, int y2,  VsiChannel channel, ref _VsiSection pSection);

		public VsiSection()
		{
			Initialize();
		}

		public void Dispose()
		{
			VsiFreeSection(ref section);
			Initialize();
		}

		public int Count
		{
			get { return section.Count; }
		}

		public int Start
		{
			get { return section.Start; }
		}

		public int End
		{
			get { return section.End; }
		}

		public bool IsXAxis
		{
			get { return section.IsXAxis; }
		}

		/// <summary>
		/// Reads the native buffer directly, so index must stay within what the native call filled.
		/// </summary>
		public unsafe int GetSectionData(int index)
		{
			return section.Section[index];
		}

		public unsafe VsPoint GetXAxis(int index)
		{
			return section.Position[index];
		}
		public void GetSection(IVsiImage image, D2Segment segment, VsiChannel channel)
		{
			GetSection(image, segment.Start, segment.End, channel);
		}

		public void GetSection(IVsiImage image, D2Point start, D2Point end, VsiChannel channel)
		{
			GetSection(image, start.X, start.Y, end.X, end.Y, channel);
		}

		public void GetSection(IVsiImage image, int x1, int y1, int x2, int y2, VsiChannel channel)
		{
			IntPtr pImageData = ImageDataUtil.GetVsiImageData(image);
			if (pImageData == IntPtr.Zero)
				throw new NotSupportedException();
			// Both end points must lie inside the image; with a width of 640, x may be 0 to 639.
			if (x1 < 0 || x1 >= image.Width || x2 < 0 || x2 >= image.Width ||
				y1 < 0 || y1 >= image.Height || y2 < 0 || y2 >= image.Height)
				throw new ArgumentOutOfRangeException();

			VsiFreeSection(ref section);
			Initialize();

			VsiGetSection(pImageData, x1, y1, x2, y2, channel, ref section);
		}
		private unsafe void Initialize()
		{
			// Pinning keeps the address fixed while zeroing, which leaves null pointers and a zero
			// count.
			fixed (_VsiSection* pSection = &section)
				Kernel32.ZeroMemory((IntPtr)pSection, (uint)Marshal.SizeOf(section));
		}
	}
}
