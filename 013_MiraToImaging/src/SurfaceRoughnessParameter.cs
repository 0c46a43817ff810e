/*
 * Builds the packed parameter block that SurfaceRoughness.Measure passes to native code. X and Y
 * keep only one coefficient and the unit from a Calibration, the G calibration is expanded into a
 * table of doubles copied into unmanaged memory, and the cutoff is stored as given. The properties
 * are write-only and write straight into the struct. The G table buffer belongs to this object and
 * is freed by Dispose or when a new table replaces it.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging
{
	/// <summary>
	/// 表面粗さの測定に必要なパラメータを格納したクラスです。　
	/// </summary>
	public class SurfaceRoughnessParameter:IDisposable
	{
		/// <summary>
		/// The Pack=1 sequential layout must match the native parameter block byte for byte, so
		/// fields must not be reordered or retyped.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct VsiMeasureSurfaceRoughnessParameter
		{
			public VsiSimpleCalibration XCalibration;
			public VsiSimpleCalibration YCalibration;
			public IntPtr GCalibrationTable;
			public double Cutoff;

		}
		internal VsiMeasureSurfaceRoughnessParameter parameter;
		/// <summary>
		/// 空のパラメータを作成する
		/// </summary>
		public SurfaceRoughnessParameter()
		{
			this.parameter = new VsiMeasureSurfaceRoughnessParameter();
		}
		/// <summary>
		/// The G table gets one entry per depth level of imageData; for example, Depth 256 gives
		/// 256 doubles and 2048 unmanaged bytes. gClb.CreateCalibrationTable fills the array, and
		/// the GCalibrationTable setter copies it out.
		/// </summary>
		public SurfaceRoughnessParameter(VsiImageData imageData, Calibration xClb, Calibration yClb, Calibration gClb, double cutoff)
		{
			this.parameter = new VsiMeasureSurfaceRoughnessParameter();
			this.XCalibration = xClb;
			this.YCalibration = yClb;
			double[] vec = new double[imageData.Depth];
			gClb.CreateCalibrationTable(vec, 0, vec.Length);
			this.GCalibrationTable = vec;
			this.Cutoff = cutoff;
		}
		#region IDisposable メンバ
		public void Dispose()
		{
			// Zeroing the pointer after freeing makes a second Dispose a no-op, and a later
			// Measure then passes a zero table pointer rather than a freed one.
			if (parameter.GCalibrationTable != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(parameter.GCalibrationTable);
				parameter.GCalibrationTable = IntPtr.Zero;
			}
		}

		#endregion
		/// <summary>
		/// <b>X</b>方向のキャリブレーションを設定する
		/// </summary>
		public Calibration XCalibration
		{
			set
			{
				// Only Coefficient.B and the unit are carried over; the calibration's other
				// coefficients and its equation type are dropped.
				this.parameter.XCalibration.Coefficient = value.VsiCalibration.Coefficient.B;
				this.parameter.XCalibration.Unit = value.VsiCalibration.Unit;
			}
		}
		/// <summary>
		/// <b>Y</b>方向のキャリブレーションを設定する
		/// </summary>
		public Calibration YCalibration
		{
			set
			{
				this.parameter.YCalibration.Coefficient = value.VsiCalibration.Coefficient.B;
				this.parameter.YCalibration.Unit = value.VsiCalibration.Unit;
			}
		}
		/// <summary>
		/// <b>G</b>方向のキャリブレーションテーブルを設定する
		/// </summary>
		public double[] GCalibrationTable
		{
			set
			{
				// Any earlier table is freed first, so repeated assignments do not pile up
				// buffers. A null array throws NullReferenceException at value.Length.
				if (parameter.GCalibrationTable != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(parameter.GCalibrationTable);
					parameter.GCalibrationTable = IntPtr.Zero;
				}
				// Each double takes 8 bytes, so a 256-entry table needs 2048 bytes.
				parameter.GCalibrationTable = Marshal.AllocHGlobal(8 * value.Length);
				Marshal.Copy(value, 0, parameter.GCalibrationTable, value.Length);
			}
		}

		public double Cutoff
		{
			set
			{
				this.parameter.Cutoff = value;
			}
		}
	}
}
