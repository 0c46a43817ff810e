/*
 * Wraps a packed native struct of file metadata. It holds intensity and height ranges and
 * calibrations, a height image pointer, a fixed 520-byte UTF-16 colour image file name, a
 * description string pointer, the image size and a zoom. Two flags record ownership.
 * allocImageDescription means this class allocated the description with StringToHGlobalUni and
 * must free it itself. destroyHeightImage means the height image pointer may be passed to native
 * release. Dispose and Set follow the same steps: free an owned description, zero a height pointer
 * that is not to be destroyed, then call VsiReleaseOlsDependentData on the struct.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using MiraTo.Win32;

namespace MiraTo.Imaging
{
	public class OlsFileDependentData : IFormatDependentData, IDisposable
	{
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct VsiOlsDependentData
		{
			public VsRange IntensityRange;
			public VsiSimpleCalibration IntensityCalibration;
			public VsiCalibration IntensityGCalibration;
			public System.IntPtr HeightImageData;
			public VsRange HeightImageRange;
			public VsiSimpleCalibration HeightImageCalibration;
			public VsiCalibration HeightImageGCalibration;
			/// <summary>
			/// The ByValArray is marshalled as exactly ColorImageFileNameSize bytes, which is 260
			/// UTF-16 characters.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = ColorImageFileNameSize)]
			public byte[] ColorImageFileName;
			public System.IntPtr ImageDescription;
			public Int32 ImageWidth;
			public Int32 ImageHeight;
			public double Zoom;
		}

		[DllImport("DorveTra.dll")]
		static extern private void VsiReleaseOlsDependentData(ref VsiOlsDependentData pDependentData);

		private const int ColorImageFileNameSize = 520;

		private VsiOlsDependentData data;
		bool destroyHeightImage;
		bool allocImageDescription;

		/// <summary>
		/// Starts from an all-zero struct, with the same ownership flags as data received from
		/// native code.
		/// </summary>
		public OlsFileDependentData()
			: this(new VsiOlsDependentData())
		{
		}

		/// <summary>
		/// Adopts a struct that came from native code. Its pointers are left for
		/// VsiReleaseOlsDependentData to release.
		/// </summary>
		internal OlsFileDependentData(VsiOlsDependentData data)
		{
			this.data = data;
			this.allocImageDescription = false;
			this.destroyHeightImage = true;
		}


		/// <summary>
		/// The description copy is allocated here and freed in Dispose. Passing false for
		/// destroyHeightImage means the caller keeps the height image, and Dispose zeroes that
		/// pointer rather than passing it on.
		/// </summary>
		public OlsFileDependentData(IntPtr pHeightImageData, string imageDescription, bool destroyHeightImage)
		{
			this.data = new VsiOlsDependentData();
			this.data.HeightImageData = pHeightImageData;
			this.data.ImageDescription = Marshal.StringToHGlobalUni(imageDescription);
			this.allocImageDescription = true;

			this.destroyHeightImage = destroyHeightImage;
		}

		public void Dispose()
		{
			// The description is freed and zeroed before the native release call, so that call
			// sees no pointer for it.
			if (allocImageDescription == true && data.ImageDescription != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(data.ImageDescription);
				data.ImageDescription = IntPtr.Zero;
			}

			if (destroyHeightImage == false)
			{
				data.HeightImageData = IntPtr.Zero;
			}

			VsiReleaseOlsDependentData(ref this.data);
		}

		public VsRange IntensityRange
		{
			get { return this.data.IntensityRange; }
			set { this.data.IntensityRange = value; }
		}
		
		public VsiSimpleCalibration IntensityCalibration
		{
			get { return this.data.IntensityCalibration; }
			set { this.data.IntensityCalibration = value; }
		}
		
		public VsiCalibration IntensityGCalibration
		{
			get { return this.data.IntensityGCalibration; }
			set { this.data.IntensityGCalibration = value; }
		}
		
		public IntPtr HeightImagePointer
		{
			get { return this.data.HeightImageData; }
		}

		
		public VsRange HeightImageRange
		{
			get { return this.data.HeightImageRange; }
			set { this.data.HeightImageRange = value; }
		}
		
		public VsiSimpleCalibration HeightImageCalibration
		{
			get { return this.data.HeightImageCalibration; }
			set { this.data.HeightImageCalibration = value; }
		}
		
		public VsiCalibration HeightImageGCalibration
		{
			get { return this.data.HeightImageGCalibration; }
			set { this.data.HeightImageGCalibration = value; }
		}
		
		public string ColorImageFileName
		{
			get 
			{
				// The bytes are decoded as UTF-16. Each character's low byte is kept up to the
				// first zero, and the result is decoded as ASCII, where bytes above 0x7F become
				// '?'. Example: stored bytes 41 00 2E 00 62 00 00 00 give "A.b".
				string a256 = ByteUtil.UnicodeBytesToString(data.ColorImageFileName);
				List<byte> list = new List<byte>();
				foreach(char c in a256)
				{
					byte b = (byte)c;
					if ( b == 0 )
					{
						break;
					}
					list.Add(b);
				}
				return Encoding.ASCII.GetString(list.ToArray());
			}

			set
			{
				// A new zeroed 520-byte buffer replaces the old one, and the UTF-16 bytes of the
				// value are copied in. A 260-character value fills the buffer with no terminating
				// zero. Longer values make Array.Copy throw, and null makes GetBytes throw.
				this.data.ColorImageFileName = new byte[ColorImageFileNameSize];
				Array.Clear(this.data.ColorImageFileName, 0, this.data.ColorImageFileName.Length);
				byte[] rawBytes = Encoding.Unicode.GetBytes(value);
				Array.Copy(rawBytes, this.data.ColorImageFileName, rawBytes.Length);

			}
		}
		
		
		public string ImageDescription
		{
			get
			{
				// A zero pointer yields null.
				return Marshal.PtrToStringUni(data.ImageDescription);
			}
		}

		
		public int ImageWidth
		{
			get { return this.data.ImageWidth; }
			set { this.data.ImageWidth = value; }
		}
		
		
		public int ImageHeight
		{
			get { return this.data.ImageHeight; }
			set { this.data.ImageHeight = value; }
		}

		public double Zoom
		{
			get { return this.data.Zoom; }
			set { this.data.Zoom = value; }
		}


		public bool HasHeightImageData
		{
			get
			{
				return this.data.HeightImageData != IntPtr.Zero;
			}
		}

		
		/// <summary>
		/// Hands the pointer to the caller and zeroes the field in finally. Dispose then releases
		/// nothing for it, and a second call returns IntPtr.Zero.
		/// </summary>
		public IntPtr ExtractHeightImageDataPtr()
		{
			try
			{
				return this.data.HeightImageData;
			}
			finally
			{
				this.data.HeightImageData = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Returns a copy of the struct whose pointers are still owned and later released by this
		/// instance.
		/// </summary>
		internal VsiOlsDependentData Get()
		{
			return this.data;
		}

		/// <summary>
		/// Releases the current contents exactly as Dispose does. It then adopts newData with
		/// native ownership, like the internal constructor.
		/// </summary>
		internal void Set(VsiOlsDependentData newData)
		{
			if (allocImageDescription == true && data.ImageDescription != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(data.ImageDescription);
				data.ImageDescription = IntPtr.Zero;
			}
			if (destroyHeightImage == false)
			{
				data.HeightImageData = IntPtr.Zero;
			}
			VsiReleaseOlsDependentData(ref this.data);
			this.data = newData;
			this.allocImageDescription = false;
			this.destroyHeightImage = true;
		}
	}
}
