/*
 * Reads 8-bit gray pixels as one byte each and copies that byte to r, g and b.
 */
using Dip;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace MiraTo.D3Viewer.Core
{
	partial class DibGrayStream : DibStream
	{
		public DibGrayStream(Dib image)
			: base(image)
		{ }

		#region DibStream メンバ

		public unsafe override void ReadValue(void* pLine, int x, byte* r, byte* g, byte* b)
		{
			byte* pi = (byte*)pLine + x;
			*r = *pi;
			*g = *pi;
			*b = *pi;
		}

		public unsafe override void ReadValue(int x, byte* r, byte* g, byte* b)
		{
			// The offset is the row stride times the current line plus x; with AbsWidthBytes 640,
			// m_lineY 2 and x 5 it is 1285 bytes past m_pV.
			byte* pi = (byte*)m_pV + (m_image.Infomation.AbsWidthBytes * m_lineY) + (int)x;
			*r = *pi;
			*g = *pi;
			*b = *pi;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
			else
			{
				base.Dispose(disposing);
			}
		}

		#endregion
	}
}
