/*
 * Collects an image pointer and its distance and density calibration settings in a packed Unicode
 * struct that Img2ApplicationDataTransfer passes to native code. The properties are write-only, so
 * the values are read only through the internal data field.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Iac
{
	/// <summary>
	/// Img2ApplicationDataTransfer クラスでデータの受渡し用に使用する情報のストラクチャです。
	/// </summary>
	public class Img2TransferApplicationData
	{
		[StructLayout(LayoutKind.Sequential, Pack=1, CharSet=CharSet.Unicode)]
		internal struct VsiImg2TransferApplicationData
		{
			public IntPtr ImageData;			// 画像ビットマップデータ
			public double Calibration;			// 距離校正値
			/// <summary>
			/// Each 21-character inline buffer holds at most 20 characters plus the terminator;
			/// longer strings are truncated when marshalled.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=21)] 
			public string CalibrationUnitString;// 単位文字列
			public double GCalibration;			// 濃度校正値
			public double GCalibrationOffset;	// 濃度校正オフセット値
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=21)] 
			public string GCalibrationUnitString;// 濃度単位文字列
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=21)] 
			public string GCalibrationName;		// 濃度校正名称
			public VsRange DispRange;			// 濃度表示の下限、上限値
			public int ExistMaxVal;				// 最大濃度値がある場合は設定
		}

		internal VsiImg2TransferApplicationData data;

		public Img2TransferApplicationData()
		{
			// Defaults are no image, calibration factors of 1.0 with zero offset, a display range
			// of 0 to 255 and ExistMaxVal 255; the three strings stay null until set.
			this.data.ImageData			 = IntPtr.Zero;
			this.data.Calibration		 = 1.0;
			this.data.GCalibration		 = 1.0;
			this.data.GCalibrationOffset = 0.0;
			this.data.DispRange.Lo		 = 0;
			this.data.DispRange.Hi		 = 255;
			this.data.ExistMaxVal		 = 255;
		}

		public IntPtr ImageData
		{
			set { this.data.ImageData = value; }
		}

		public double CalibrationValue
		{
			set { this.data.Calibration = value; }
		}

		public string CalibrationUnitString
		{
			set { this.data.CalibrationUnitString = value; }
		}

		public double GCalibrationValue
		{
			set { this.data.GCalibration = value; }
		}

		public double GCalibrationOffset
		{
			set { this.data.GCalibrationOffset = value; }
		}

		public string GCalibrationUnitString
		{
			set { this.data.GCalibrationUnitString = value; }
		}

		public string GCalibrationName
		{
			set { this.data.GCalibrationName = value; }
		}

		public VsRange DispRange
		{
			set { this.data.DispRange = value; }
		}

		public int ExistMaxVal
		{
			set { this.data.ExistMaxVal = value; }
		}
	}
}
