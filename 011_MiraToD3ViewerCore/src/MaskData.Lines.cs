using System;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
	public partial class MaskData
	{
		/// <summary>行 line の先頭 (Stride バイト、8 画素 1 バイト) を指すポインタです。</summary>
		public IntPtr GetLine(int line)
		{
			return new IntPtr(m_data.DibBits.ToInt64() + (long)line * m_stride);
		}

		/// <summary>src から Stride バイトを行 line に写します。</summary>
		public void SetLine(int line, IntPtr src)
		{
			byte[] buffer = new byte[m_stride];
			Marshal.Copy(src, buffer, 0, m_stride);
			Marshal.Copy(buffer, 0, GetLine(line), m_stride);
		}
	}
}
