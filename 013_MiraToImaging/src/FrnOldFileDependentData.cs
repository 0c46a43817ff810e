/*
 * Holds the format-specific settings as one packed struct: a spatial calibration, a grayscale
 * calibration, a threshold range, a display range, and four native image buffers. The constructor
 * fills in defaults, and the mostly write-only properties update single fields. Each image setter
 * validates the incoming image before anything else. It then frees the slot's previous buffer and
 * places a newly allocated native buffer filled from that image. This object owns those buffers:
 * Dispose releases all four, and replacing an image releases the old one first.
 */
using System;
using System.Runtime.InteropServices;

using Windows = System.Windows;

namespace MiraTo.Imaging
{
	public class FrnOldFileDependentData : IFormatDependentData, IDisposable
	{
		/// <summary>
		/// Sequential layout with Pack = 1 marshals the fields in declaration order with no
		/// padding. Reordering, adding or resizing a field therefore changes the layout that is
		/// marshalled.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct VsiFrnOldDependentData
		{
			public VsiSimpleCalibration Calibration;
			public VsiFrnOldGCalibration GCalibration;
			public VsRange Threshold;
			public VsRange DispRange;
			/// <summary>
			/// The four pointers are native image buffers owned by this instance. They stay
			/// IntPtr.Zero until an image is assigned, and Dispose or the next assignment releases
			/// them.
			/// </summary>
			public System.IntPtr BinaryImage;
			public System.IntPtr NumberImage;
			public System.IntPtr FigureImage;
			public System.IntPtr MesFigureImage;
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct VsiFrnOldGCalibration
		{
			public VsiCalibration Calibration;

			//char			YAxisName[64];
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
			public byte[] YAxisName;
		}

		internal VsiFrnOldDependentData data;

		/// <summary>
		/// After construction, the calibration coefficient is 1.0 in pixels. Only B among the
		/// grayscale coefficients is 1. Both the threshold and display ranges cover 0..255.
		/// YAxisName is left unset.
		/// </summary>
		public FrnOldFileDependentData()
		{
			//-------- 校正情報
			data.Calibration.Coefficient = 1.0;
			data.Calibration.Unit = VsiCalibrationUnit.Pixel;

			//-------- グレースケール校正情報
			data.GCalibration.Calibration.Coefficient.A = 0.0;
			data.GCalibration.Calibration.Coefficient.B = 1.0;
			data.GCalibration.Calibration.Coefficient.C = 0.0;
			data.GCalibration.Calibration.Coefficient.D = 0.0;
			data.GCalibration.Calibration.Coefficient.E = 0.0;
			data.GCalibration.Calibration.IsEnableMinus = true;
			data.GCalibration.Calibration.Type = VsiEquationTypes.OrdinaryEquation;
			data.GCalibration.Calibration.Unit = VsiCalibrationUnit.Pixel;

			//-------- 2値化しきい値
			data.Threshold.Lo = 0;
			data.Threshold.Hi = 255;

			//-------- 濃度拡張範囲
			data.DispRange.Lo = 0;
			data.DispRange.Hi = 255;

			//-------- 2値画像（VSI_PIXELFORMAT_MASK）
			data.BinaryImage = IntPtr.Zero;
			
			//-------- 数値演算結果画像（VSI_PIXELFORMAT_GRAYSCALE16）
			data.NumberImage = IntPtr.Zero;

			//-------- ＦＩＧ画像（VSI_PIXELFORMAT_ARGB32)			
			data.FigureImage = IntPtr.Zero;
			
			//-------- 計測用ＦＩＧ画像（VSI_PIXELFORMAT_ARGB32）			
			data.MesFigureImage = IntPtr.Zero;
		}	

		/// <summary>
		/// Each pointer is reset to zero after being freed, so a second Dispose does nothing, since
		/// DisposeImage skips zero pointers.
		/// </summary>
		public void Dispose()
		{
			DisposeImage(data.BinaryImage);
			DisposeImage(data.NumberImage);
			DisposeImage(data.FigureImage);
			DisposeImage(data.MesFigureImage);
			data.BinaryImage = IntPtr.Zero;
			data.NumberImage = IntPtr.Zero;
			data.FigureImage = IntPtr.Zero;
			data.MesFigureImage = IntPtr.Zero;
		}


		public double CalibrationValue
		{
			set
			{
				data.Calibration.Coefficient = value;
			}
		}

		public VsiCalibrationUnit CalibrationUnit
		{
			set
			{
				data.Calibration.Unit = value;
			}
		}

		public string CalibrationUnitString
		{
			set
			{
				// The string is copied to unmanaged UTF-16 memory for the native lookup. The
				// finally block frees that copy even when the lookup throws.
				IntPtr ptr = Marshal.StringToHGlobalUni( value );

				try
				{
					data.Calibration.Unit = Calibration.VsiGetCalibrationUnit(ptr);
				}
				finally
				{
					Marshal.FreeHGlobal(ptr);
				}
			}
		}


		public Calibration GCalibration
		{
			get
			{
				// A new Calibration is built from the stored value on each get. The setter stores
				// value.VsiCalibration, and a null value throws NullReferenceException there.
				return new Calibration(this.data.GCalibration.Calibration);
			}

			set
			{
				this.data.GCalibration.Calibration = value.VsiCalibration;
			}
		}

		public VsRange DispRange
		{
			set
			{
				data.DispRange = value;
			}
		}

		public IVsiImage BinaryImage
		{
			set
			{	
				// Each slot accepts only its own pixel format: Mask here, Gray16 for NumberImage,
				// and Pixel32bppBgra for both figure slots. Assigning null frees the slot.
				this.SetOverlayImage(value, VsiPixelFormat.Mask, ref data.BinaryImage);
			}
		}

		public IVsiImage NumberImage
		{
			set
			{
				this.SetOverlayImage(value, VsiPixelFormat.Gray16, ref data.NumberImage);
			}
		}

		public IVsiImage FigureImage
		{
			set
			{
				this.SetOverlayImage(value, VsiPixelFormat.Pixel32bppBgra, ref data.FigureImage);
			}
		}

		public IVsiImage MesFigureImage
		{
			set
			{
				this.SetOverlayImage(value, VsiPixelFormat.Pixel32bppBgra, ref data.MesFigureImage);
			}
		}

		/// <summary>
		/// Validates the new image against the slot's pixel format before freeing the old buffer,
		/// so a rejected image leaves the previous overlay in place. A null image clears the slot.
		/// </summary>
		unsafe private void SetOverlayImage(IVsiImage image, VsiPixelFormat format, ref IntPtr dataImage)
		{
			IntPtr image32 = IntPtr.Zero;

			if (image != null)
			{
				if (image.PixelFormat != format)
				{
					throw new VsiException(VsiException.Errors.Fail);
				}

				// The source's native pixel data pointer is fetched first. A zero result is
				// rejected before the slot is touched.
				MiraTo.Imaging.Filter.FilterUtil.GetImageData(image, ref image32);

				if (image32 == IntPtr.Zero)
				{
					throw new VsiException(VsiException.Errors.Fail);
				}
			}

			DisposeImage(dataImage);

			if (image == null)
			{
				dataImage = IntPtr.Zero;
				return;
			}

			// A new buffer sized and formatted like the image is allocated for this slot and
			// filled from the source data. The slot thereafter holds its own buffer rather than
			// the source's pointer.
			dataImage = VSImaginDLL.VsiAllocImageData(image.Width, image.Height, image.PixelFormat);

			VSImaginDLL.VsiCopyImageData(image32, dataImage, null, true);
		}

		/// <summary>
		/// Zero pointers are ignored. The field itself is not cleared here, so callers must reset
		/// it after calling.
		/// </summary>
		private void DisposeImage(IntPtr image)
		{
			if (image != IntPtr.Zero)
			{
				VSImaginDLL.VsiFreeImageData(image);
			}
		}
	}
}
