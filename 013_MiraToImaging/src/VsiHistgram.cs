using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging
{
	/// <summary>
	/// Histogram data
	/// </summary>
	public class VsiHistgram : IDisposable
	{
		[StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
		unsafe struct _VsiHistgram
		{
			/// <summary>
			/// Histogram data pointer
			/// </summary>
			public uint* Histgram;
			/// <summary>
			/// Total count, it's the width and height of the image
			/// </summary>
			public uint Count;
			/// <summary>
			/// Histogram tone value, it can be 256 for 8bit and GaryScale image, and it can be 65536 for 16bit image.
			/// </summary>
			public int Depth;
		}
		private _VsiHistgram histgram;

		[DllImport("DorveTra.dll")]
		static extern unsafe void VsiGetHistgram(IntPtr pImageData, VsRect* pRoi, VsiChannel channel, ref _VsiHistgram hist);
		[DllImport("DorveTra.dll")]
		static extern unsafe void VsiGetHistgramOnRoi(IntPtr pImageData, VsRect* pRoi, IntPtr pRoiImage, VsiChannel channel, ref _VsiHistgram hist);
		[DllImport("DorveTra.dll")]
		static extern unsafe void VsiFreeHistgram(_VsiHistgram* pHist);
		[DllImport("DorveTra.dll")]
		static extern void VsiAllocHistgram(ref _VsiHistgram pHist, VsiPixelFormat format);

		public VsiHistgram()
		{
		}
		/// <summary>
		/// Call VsiFreeHistgram, which is imported from DorveTra.dll, to release histogram data memory
		/// </summary>
		unsafe public void Dispose()
		{
			fixed (_VsiHistgram* pHist = &histgram)
			{
				VsiFreeHistgram(pHist);
			}
		}
		/// <summary>
		/// Total count, it's the width and height of the image
		/// </summary>
		public uint Count
		{
			get { return histgram.Count; }
		}
		/// <summary>
		/// Histogram tone value, it can be 256 for 8bit and GaryScale image, and it can be 65536 for 16bit image.
		/// </summary>
		public int Depth
		{
			get { return histgram.Depth; }
		}
		/// <summary>
		/// Min tone value in histogram
		/// </summary>
		unsafe public uint Min
		{
			get
			{
				uint min = this.Count;
				for (uint i = 0; i < this.histgram.Depth; ++i)
				{
					if (this.histgram.Histgram[i] > 0)
					{
						min = i;
						break;
					}
				}
				// Returns Count when no bin holds a pixel, so an empty histogram gives a value
				// above any real tone.
				return min;
			}
		}
		/// <summary>
		/// Max tone value in histogram
		/// </summary>
		unsafe public uint Max
		{
			get
			{
				// Scans down from the top bin; for example, Depth 256 starts at 255.
				return this.GetMax((uint)(this.histgram.Depth - 1));
			}
		}

		/// <summary>
		/// Get histogram data
		/// </summary>
		/// <param name="index">Histogram dataindex</param>
		/// <returns>Histogram data</returns>
		unsafe public uint GetHistgram(int index)
		{
			// The index must lie from 0 to Depth - 1 and is not checked.
			return histgram.Histgram[index];
		}
		/// <summary>
		/// Call VsiGetHistgram to get histogram data, which is imported from DorveTra.dll, to get histogram
		/// </summary>
		/// <param name="image">Image</param>
		/// <param name="roi">Histgram ROI</param>
		/// <param name="channel">Interested channel</param>
		/// <param name="parallelProc">Not used</param>
		unsafe public void GetHistgram(IVsiImage image, IRoi roi, VsiChannel channel, bool parallelProc)
		{
			IntPtr pImageData = ImageDataUtil.GetVsiImageData(image);
			// Only images that expose native pixel data are supported.
			if (pImageData == IntPtr.Zero) throw new NotSupportedException();
			VsRect pRoi = new VsRect();

			// The struct is a field of a movable object, so it is pinned while its address goes to
			// native code. The previous buffer is freed before one is allocated for this image's
			// pixel format.
			fixed (_VsiHistgram* pHist = &histgram)
			{
				VsiFreeHistgram(pHist);
			}
			VsiAllocHistgram(ref histgram, image.PixelFormat);

			if (roi != null)
				pRoi = roi.GetOuterRectangle(image.Width, image.Height).VsRect;
			VsiGetHistgram(pImageData, &pRoi, channel, ref histgram);
		}
		/// <summary>
		/// Call VsiGetHistgramOnRoi to get histogram data, which is imported from DorveTra.dll, to get histogram
		/// </summary>
		/// <param name="image">Image</param>
		/// <param name="pRoi">Histgram ROI</param>
		/// <param name="channel">Interested channel</param>
		unsafe public void GetHistgramOnRoi(IVsiImage image, IRoi pRoi, VsiChannel channel)
		{
			IntPtr pImageData = ImageDataUtil.GetVsiImageData(image);
			if (pImageData == IntPtr.Zero) throw new NotSupportedException();
			VsRect rcRoi = new VsRect();

			fixed (_VsiHistgram* pHist = &histgram)
			{
				VsiFreeHistgram(pHist);
			}
			VsiAllocHistgram(ref histgram, image.PixelFormat);

			if (pRoi == null)
			{
				var rectroi = new RectangleRoi();
				// A null ROI becomes a rectangle covering the whole image with inclusive corners,
				// so a mask can always be built.
				rectroi.Rectangle.SetPosition(0, 0, image.Width - 1, image.Height - 1);
				pRoi = rectroi;
			}
			if (pRoi != null)
				rcRoi = pRoi.GetOuterRectangle(image.Width, image.Height).VsRect;
			MaskImage pMaskImage = null;
			if (pRoi != null)
				pMaskImage = pRoi.GetMask(image.Width, image.Height);
			VsiGetHistgramOnRoi(pImageData, &rcRoi, pMaskImage.ImageDataPointer, channel, ref histgram);
		}
		/// <summary>
		/// Get max tone value form histogram
		/// </summary>
		/// <param name="ulExistVal">Max value</param>
		/// <returns>Max tone value form histogram</returns>
		unsafe public uint GetMax(uint ulExistVal)
		{
			uint max = 0;
			// The index is long so the loop can end after bin 0; a uint counter would wrap past
			// zero and never stop.
			for (long i = ulExistVal; i >= 0; --i)
			{
				if (this.histgram.Histgram[i] > 0)
				{
					max = (uint)i;
					break;
				}
			}
			// Stays 0 when every bin is empty, which looks the same as a histogram where only tone
			// 0 is present.
			return max;
		}
	}
}
