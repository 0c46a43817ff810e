/*
 * Reaches the native image data behind an IVsiImage. Only VsiImageData and MaskImage are
 * recognised. Any other implementation yields IntPtr.Zero from the first overload and null from
 * the second. PtrToStruct marshals the native header at a pointer into a managed struct.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging
{
	internal static class ImageDataUtil
	{
		public static System.IntPtr GetVsiImageData(IVsiImage image)
		{
			IntPtr imageData = IntPtr.Zero;

			// Callers treat IntPtr.Zero as unsupported input; PeakLineDetector.Detect throws
			// NotSupportedException on it.
			if (image is VsiImageData)
			{
				imageData = ((VsiImageData)image).ImageDataPointer;
			}
			else if (image is MaskImage)
			{
				imageData = ((MaskImage)image).ImageDataPointer;
			}

			return imageData;
		}

		public static void GetVsiImageData(IVsiImage image, out VsiImageData vsiImageData)
		{
			if (image is MaskImage)
			{
				vsiImageData = ((MaskImage)image).ImageData;
			}
			else
			{
				vsiImageData = image as VsiImageData;
			}
		}

		public static VSImaginDLL.VsiImageData PtrToStruct( IntPtr pImageData )
		{
			return (VSImaginDLL.VsiImageData)Marshal.PtrToStructure(pImageData, typeof(VSImaginDLL.VsiImageData));
		}
	}
}
