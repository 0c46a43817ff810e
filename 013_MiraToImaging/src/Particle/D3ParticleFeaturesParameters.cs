/*
 * Wraps the native settings for measuring 3D particle features, with managed setters writing
 * straight into a packed struct that native code receives later. The height-conversion table lives
 * in unmanaged memory that this object owns. The full constructor fills every field, so an
 * instance built that way needs Dispose to release the table block. The parameterless constructor
 * leaves both pointers zero, so there is nothing to free.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Particle
{
	/// <summary>
	/// 3次元粒子特徴量取得時のパラメータです。
	/// </summary>
	public class D3ParticleFeaturesParameters : IDisposable {
		#region internal struct
		//3次元粒子特徴量取得時の設定です。
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct Vsi3DParticleFeaturesParameters {
			//ハイトデータ
			public IntPtr HeightData;
			//チャネル
			public VsiChannel Channel;
			//G軸変換テーブル
			public IntPtr GCalibrationTable;
			//基準タイプ
			public VsiBaseOfHeights BaseOfHeights;
			//基準補正値
			public Int32 BaseCorrectValue;
			//しきい値
			public VsRange Threshold;
			//粒子の山/谷を指定する
			public VsiParticleFeaturesMountOrValley MountOrValley;
		};
		#endregion

		/// <summary>
		/// Native-facing copy of all the settings. The public properties are write-only, so other
		/// classes read the values only through this field.
		/// </summary>
		internal Vsi3DParticleFeaturesParameters parameter;

		/// <summary>
		/// Zeroes both pointers so that Dispose frees nothing. Channel and MountOrValley keep their
		/// default zero values.
		/// </summary>
		public D3ParticleFeaturesParameters() {
			parameter.HeightData = IntPtr.Zero;
			parameter.GCalibrationTable = IntPtr.Zero;
			parameter.BaseOfHeights = VsiBaseOfHeights.Invalid;
			parameter.BaseCorrectValue = 0;
			parameter.Threshold.Lo = 0;
			parameter.Threshold.Hi = 0;
		}

		/// <summary>
		/// 初期化を行います。
		/// </summary>
		/// <param name="imageData"></param>
		/// <param name="channel"></param>
		/// <param name="gClb"></param>
		/// <param name="baseOfHeights"></param>
		/// <param name="baseCorrectValue"></param>
		/// <param name="th"></param>
		public D3ParticleFeaturesParameters(VsiImageData imageData, VsiChannel channel, Calibration gClb, VsiBaseOfHeights baseOfHeights, int baseCorrectValue, VsRange th)
			: this(imageData, channel, gClb, baseOfHeights, baseCorrectValue, th, VsiParticleFeaturesMountOrValley.Invalid) {
		}

		/// <summary>
		/// 初期化を行います。
		/// </summary>
		/// <param name="imageData"></param>
		/// <param name="channel"></param>
		/// <param name="gClb"></param>
		/// <param name="baseOfHeights"></param>
		/// <param name="baseCorrectValue"></param>
		/// <param name="th"></param>
		/// <param name="morv"></param>
		public D3ParticleFeaturesParameters(VsiImageData imageData, VsiChannel channel,
											Calibration gClb, VsiBaseOfHeights baseOfHeights, int baseCorrectValue, VsRange th,
											VsiParticleFeaturesMountOrValley morv) {
			this.HeightData = imageData;
			parameter.Channel = channel;
			// The table has one entry per depth level: a Depth of 256 gives 256 doubles, which the
			// setter copies into a 2048-byte unmanaged block.
			var table = new double[imageData.Depth];
			gClb.CreateCalibrationTable(table, 0, table.Length);
			// Must come after CreateCalibrationTable, because the setter copies the array at once
			// and native code never sees later changes to table.
			this.GCalibrationTable = table;
			this.BaseOfHeights = baseOfHeights;
			this.BaseCorrectValue = baseCorrectValue;
			this.Threshold = th;
			this.MountOrValley = morv;
		}

		#region IDisposable メンバ

		/// <summary>
		/// Frees only the calibration table and resets its pointer, so a second Dispose does
		/// nothing. The height-data pointer is not released here.
		/// </summary>
		public void Dispose() {
			if (parameter.GCalibrationTable != IntPtr.Zero) {
				Marshal.FreeHGlobal(parameter.GCalibrationTable);
				parameter.GCalibrationTable = IntPtr.Zero;
			}
		}

		#endregion

		/// <summary>
		/// ハイトデータ
		/// 32-bitFloat型のみ
		/// </summary>
		public VsiImageData HeightData {
			set {
				// Stores the native image pointer for the managed image, not the pixel values.
				parameter.HeightData = ImageDataUtil.GetVsiImageData(value);
			}
		}

		/// <summary>
		/// G軸変換テーブル
		/// </summary>
		public double[] GCalibrationTable {
			set {
				// Releases any earlier table first, so reassigning does not leave the old block
				// allocated. A null array then throws at value.Length with the field already zero.
				if (parameter.GCalibrationTable != IntPtr.Zero) {
					Marshal.FreeHGlobal(parameter.GCalibrationTable);
					parameter.GCalibrationTable = IntPtr.Zero;
				}
				parameter.GCalibrationTable = Marshal.AllocHGlobal(sizeof(double) * value.Length);
				Marshal.Copy(value, 0, parameter.GCalibrationTable, value.Length); 
			}
		}

		/// <summary>
		/// 基準タイプ
		/// </summary>
		public VsiBaseOfHeights BaseOfHeights {
			set {
				parameter.BaseOfHeights = value;
			}
		}

		/// <summary>
		/// 基準補正値
		/// </summary>
		public int BaseCorrectValue {
			set {
				parameter.BaseCorrectValue = value;
			}
		}

		/// <summary>
		/// しきい値
		/// </summary>
		public VsRange Threshold {
			set {
				parameter.Threshold = value;
			}
		}

		/// <summary>
		/// 粒子の山/谷を指定する
		/// </summary>
		public VsiParticleFeaturesMountOrValley MountOrValley {
			set {
				parameter.MountOrValley = value;
			}
		}
	}
}
