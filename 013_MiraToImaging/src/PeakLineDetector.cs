/*
 * PeakLineDetectionParameter holds a packed struct of a slice level, default 50, and a target,
 * default Bright. The struct is passed by reference to the native detector. PeakLineDetector runs
 * VsiDetectPeakLine along one segment of an image and keeps the native result, a segment array
 * plus a count. Individual segments are read through GetSegment. The result is freed by Dispose
 * and before each new Detect.
 */
using System;
using System.Runtime.InteropServices;
using MiraTo.D2Figure;

namespace MiraTo.Imaging
{
	public class PeakLineDetectionParameter
	{
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct VsiPeakDetectionParameter
		{
			public int SliceLevel;
			public VsiTargetObjects Target;
		}

		internal VsiPeakDetectionParameter parameter;

		public PeakLineDetectionParameter()
		{
			this.parameter.SliceLevel = 50;
			this.parameter.Target = VsiTargetObjects.Bright;
		}

		public int SliceLevel
		{
			get
			{
				return this.parameter.SliceLevel;
			}

			set
			{
				this.parameter.SliceLevel = value;
			}
		}

		public VsiTargetObjects Target
		{
			get
			{
				return this.parameter.Target;
			}

			set
			{
				this.parameter.Target = value;
			}
		}
	}

	public class PeakLineDetector : IDisposable
	{
		// プライベート構造体
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		private struct VsiPeakLineDetectionResult
		{
			public IntPtr		Segments;
			public int			Count;
		};
		
		private VsiPeakLineDetectionResult result;

		[DllImport("DorveTra.dll")]
		static extern private void VsiDetectPeakLine(
			IntPtr pImageData,
			ref VsSegment pSegment,
			ref PeakLineDetectionParameter.VsiPeakDetectionParameter	pParameter,
			out VsiPeakLineDetectionResult	pResult
			);
		
		[DllImport("DorveTra.dll")]
		static extern private void VsiFreePeakLineDetectionResult(ref VsiPeakLineDetectionResult pResult);
		
		/// <summary>
		/// The fields are zeroed after freeing, so Count reads 0 and a repeated Dispose or Detect
		/// hands an empty result to the free call.
		/// </summary>
		public void Dispose()
		{
			VsiFreePeakLineDetectionResult(ref this.result);
			this.result.Count = 0;
			this.result.Segments = IntPtr.Zero;
		}

		public int Count
		{
			get { return this.result.Count; }
		}

		/// <summary>
		/// The index must lie in 0..Count-1. The segment is read straight from the native array,
		/// which is valid only until the next Detect or Dispose.
		/// </summary>
		unsafe public D2SegmentD GetSegment(int index)
		{
			VsSegmentD* ptr = (VsSegmentD*)(IntPtr)this.result.Segments;
			return new D2SegmentD(ptr[index]);
		}
		
		public void Detect(IVsiImage image, D2Segment segment, PeakLineDetectionParameter parameter)
		{
			// Only images backed by VsiImageData or MaskImage are accepted, and any other type
			// throws NotSupportedException.
			IntPtr imageData = ImageDataUtil.GetVsiImageData(image);

			if (imageData == IntPtr.Zero)
			{
				throw new NotSupportedException();
			}

			VsSegment cSeg = new VsSegment();

			cSeg.Point1 = segment.Start.VsPoint;
			cSeg.Point2 = segment.End.VsPoint;

			// The previous result is freed first, because the out parameter overwrites the field
			// with the new one.
			this.Dispose();

			VsiDetectPeakLine(imageData, ref cSeg, ref parameter.parameter, out this.result);
		}
	}
}
