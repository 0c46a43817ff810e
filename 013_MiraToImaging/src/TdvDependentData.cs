/*
 * Holds the device-dependent data for the .tdv format as a packed struct. The defaults are a ratio
 * of 1 in Um for X and Y, and a linear G calibration with A=1 and B=0 in Um. The properties read
 * and write the struct's fields in place; the G calibration can be set as a whole or one
 * coefficient at a time. HeightImageData stores only a native image pointer. Internal code gets a
 * copy of the whole struct through DependentData.
 */
using System;
using System.Runtime.InteropServices;
namespace MiraTo.Imaging
{
	public class TdvDependentData : IFormatDependentData
	{
		#region TDVデバイス依存データ

		/// <summary>
		/// .tdvファイルのデバイス依存データ
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct VsiTdvDependentData
		{
			/// <summary> 高さ情報付き画像データ </summary>
			public IntPtr HeightImageData;
			/// <summary> X方向の校正比率 </summary>
			public double XCalibration;
			/// <summary> X方向の校正単位 </summary>
			public VsiCalibrationUnit XCalibrationUnit;
			/// <summary> Y方向の校正比率 </summary>
			public double YCalibration;
			/// <summary> Y方向の校正単位 </summary>
			public VsiCalibrationUnit YCalibrationUnit;
			/// <summary> G方向の校正 </summary>
			public VsiCalibration GCalibration;
		};
		#endregion

		/// <summary>
		/// This is a struct field of a class, so the setters below change it in place. The class
		/// frees nothing that the struct points to.
		/// </summary>
		private VsiTdvDependentData tdvDependentData;

		public TdvDependentData()
			: base()
		{
			// Without these defaults every ratio and coefficient would start at 0.
			this.tdvDependentData.XCalibration = 1;
			this.tdvDependentData.XCalibrationUnit = VsiCalibrationUnit.Um;
			this.tdvDependentData.YCalibration = 1;
			this.tdvDependentData.YCalibrationUnit = VsiCalibrationUnit.Um;
			this.tdvDependentData.GCalibration.Type = VsiEquationTypes.Linear;
			this.tdvDependentData.GCalibration.Coefficient.A = 1;
			this.tdvDependentData.GCalibration.Coefficient.B = 0;
			this.tdvDependentData.GCalibration.Unit = VsiCalibrationUnit.Um;
		}

        public VsiImageData HeightImageData
        {
            // Stores only the pointer value taken from ImageDataPointer; no reference to the
            // VsiImageData is kept, so nothing here keeps that image alive. A null value throws
            // NullReferenceException.
            set { this.tdvDependentData.HeightImageData = value.ImageDataPointer; }
        }

		public double XCalibration
		{
			get
			{
				return this.tdvDependentData.XCalibration;
			}
			set
			{
				this.tdvDependentData.XCalibration = value;
			}
		}
		public VsiCalibrationUnit XCalibrationUnit
		{
			get
			{
				return this.tdvDependentData.XCalibrationUnit;
			}
			set
			{
				this.tdvDependentData.XCalibrationUnit = value;
			}
		}

		public double YCalibration
		{
			get
			{
				return this.tdvDependentData.YCalibration;
			}
			set
			{
				this.tdvDependentData.YCalibration = value;
			}
		}
		public VsiCalibrationUnit YCalibrationUnit
		{
			get
			{
				return this.tdvDependentData.YCalibrationUnit;
			}
			set
			{
				this.tdvDependentData.YCalibrationUnit = value;
			}
		}

		/// <summary>
		/// Replaces the whole calibration, including the type and all coefficients that the
		/// individual GCalibration properties below edit one at a time.
		/// </summary>
		public VsiCalibration GCalibration
		{
			get
			{
				return this.tdvDependentData.GCalibration;
			}
			set
			{
				this.tdvDependentData.GCalibration = value;
			}
		}

		/// <summary>
		/// These per-field properties write straight into the stored calibration, so setting one
		/// coefficient, for example C, leaves A, B and the type unchanged.
		/// </summary>
		public VsiEquationTypes GCalibrationType
		{
			get
			{
				return this.tdvDependentData.GCalibration.Type;
			}
			set
			{
				this.tdvDependentData.GCalibration.Type = value;
			}
		}

		public double GCalibrationCoefficientA
		{
			get
			{
				return this.tdvDependentData.GCalibration.Coefficient.A;
			}
			set
			{
				this.tdvDependentData.GCalibration.Coefficient.A = value;
			}
		}
		public double GCalibrationCoefficientB
		{
			get
			{
				return this.tdvDependentData.GCalibration.Coefficient.B;
			}
			set
			{
				this.tdvDependentData.GCalibration.Coefficient.B = value;
			}
		}
		public double GCalibrationCoefficientC
		{
			get
			{
				return this.tdvDependentData.GCalibration.Coefficient.C;
			}
			set
			{
				this.tdvDependentData.GCalibration.Coefficient.C = value;
			}
		}
		public double GCalibrationCoefficientD
		{
			get
			{
				return this.tdvDependentData.GCalibration.Coefficient.D;
			}
			set
			{
				this.tdvDependentData.GCalibration.Coefficient.D = value;
			}
		}
		public double GCalibrationCoefficientE
		{
			get
			{
				return this.tdvDependentData.GCalibration.Coefficient.E;
			}
			set
			{
				this.tdvDependentData.GCalibration.Coefficient.E = value;
			}
		}
		public VsiCalibrationUnit GCalibrationUnit
		{
			get
			{
				return this.tdvDependentData.GCalibration.Unit;
			}
			set
			{
				this.tdvDependentData.GCalibration.Unit = value;
			}
		}


		/// <summary>
		/// 測定データを取得します
		/// </summary>
		internal VsiTdvDependentData DependentData
		{
			// Returns a copy of the struct, so edits to the returned value do not reach this
			// object.
			get
			{
				return tdvDependentData;
			}
		}
	}
}
