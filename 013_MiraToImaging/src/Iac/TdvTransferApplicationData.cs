/*
 * Collects image and height-map pointers with calibration settings in a packed Unicode struct that
 * TdvApplicationDataTransfer passes to native code. The properties are write-only, so the values
 * are read only through the internal data field.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Iac
{
	/// <summary>
	/// TdvApplicationDataTransfer クラスでデータの受渡し用に使用する情報のストラクチャです。
	/// </summary>
	public class TdvTransferApplicationData
	{
		[StructLayout(LayoutKind.Sequential, Pack=1, CharSet=CharSet.Unicode)]
		internal struct VsiTdvTransferApplicationData
		{
			public IntPtr ImageData;			// 画像ビットマップデータ
			public IntPtr ImageHeightData;		// 画像高さビットマップデータ
			public double Calibration;			// 距離校正値	
			public VsiCalibrationUnit CalibrationUnit;// 単位					
			/// <summary>
			/// A 21-character inline buffer holds at most 20 characters plus the terminator; longer
			/// strings are truncated when marshalled.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=21)] 
			public string CalibrationUnitString;// 単位文字列			
			public double GCalibration;			// 濃度校正値
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=21)] 
			public string GCalibrationUnitString;// 濃度単位文字列
			public double OffsetZ;				// 高さを直接設定する時のオフセット値
		}

		internal VsiTdvTransferApplicationData data;

		public TdvTransferApplicationData()
		{
			// Defaults are no image data, calibration factors of 1.0, unit Pixel with the text
			// "pixel" for both unit strings, and a zero height offset.
			this.data.ImageData				= IntPtr.Zero;
			this.data.ImageHeightData		= IntPtr.Zero;
			this.data.Calibration			= 1.0;
			
			this.data.CalibrationUnit		= VsiCalibrationUnit.Pixel;
			this.data.CalibrationUnitString	= "pixel";
			
			this.data.GCalibration			= 1.0;
			this.data.GCalibrationUnitString= "pixel";

			this.data.OffsetZ				= 0.0;
		}

		public IntPtr ImageData
		{
			set { this.data.ImageData = value; }
		}

		public IntPtr ImageHeightData
		{
			set { this.data.ImageHeightData = value; }
		}

		public double CalibrationValue
		{
			set { this.data.Calibration = value; }
		}

		public VsiCalibrationUnit CalibrationUnit
		{
			set { this.data.CalibrationUnit = value; }
		}

		public string CalibrationUnitString
		{
			set { this.data.CalibrationUnitString = value; }
		}

		public double GCalibrationValue
		{
			set { this.data.GCalibration = value; }
		}

		public string GCalibrationUnitString
		{
			set { this.data.GCalibrationUnitString = value; }
		}

		public double OffsetZ
		{
			set { this.data.OffsetZ = value; }
		}
	}
}
