/*
 * Holds particle-extraction settings in a packed struct that is passed by reference to the native
 * extraction calls. The managed properties read and write its fields directly.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Particle {
	/// <summary>
	/// 粒子抽出時の設定です
	/// </summary>
	public class ExtractParticleParameters {
		#region internal
		/// <summary>
		/// Pack = 1 removes padding. The bool field marshals by default as a four-byte Win32 BOOL.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct VsiExtractParticleParameters {
			//連結の条件
			public VsiConnection Connection;
			//特定の３角形に囲まれた粒子を抽出できるのか。
			//zrpの場合に使用できる。
			public BoxModeSetting.VsiBoxModeSetting BoxModeSetting;
			//未処理画素
			public int Label;
			//周辺画素
			public int ExtractLabel;
			//抽出済み画素
			public int ExtractedLabel;
			//抽出後、未処理画素を抽出済み画素に削除
			public bool RestoreLabel;
		};
		#endregion
		
		internal VsiExtractParticleParameters parameter;

		/// <summary>
		/// Defaults are eight-way connection, the default box mode, labels 0xff, 0x80 and 0x40, and
		/// RestoreLabel on.
		/// </summary>
		public ExtractParticleParameters() {
			parameter.Connection = VsiConnection.Eight;
			parameter.BoxModeSetting = new BoxModeSetting().parameter;
			parameter.Label = 0xff;
			parameter.ExtractLabel = 0x80;
			parameter.ExtractedLabel = 0x40;
			parameter.RestoreLabel = true;
		}

		/// <summary>
		/// 連結の条件
		/// </summary>
		public VsiConnection Connection {
			get { return parameter.Connection; }
			set { parameter.Connection = value; }
		}

		/// <summary>
		/// 特定の３角形に囲まれた粒子を抽出できるのか。
		/// zrpの場合に使用できる。
		/// </summary>
		public BoxModeSetting BoxModeSetting {
			// Builds a new wrapper around the stored settings on every read.
			get { return new BoxModeSetting(parameter.BoxModeSetting); }
			set { parameter.BoxModeSetting = value.parameter; }
		}

		/// <summary>
		/// 未処理画素
		/// </summary>
		public int Label {
			get { return parameter.Label; }
			set { parameter.Label = value; }
		}

		/// <summary>
		/// 周辺画素
		/// </summary>
		public int ExtractLabel {
			get { return parameter.ExtractLabel; }
			set { parameter.ExtractLabel = value; }
		}

		/// <summary>
		/// 抽出済み画素
		/// </summary>
		public int ExtractedLabel {
			get { return parameter.ExtractedLabel; }
			set { parameter.ExtractedLabel = value; }
		}

		/// <summary>
		/// 抽出後、未処理画素を抽出済み画素に削除
		/// </summary>
		public bool RestoreLabel {
			get { return parameter.RestoreLabel; }
			set { parameter.RestoreLabel = value; }
		}

		/// <summary>
		/// 設定値のコピー
		/// </summary>
		/// <param name="src"></param>
		public void Copy(ExtractParticleParameters src) {
			// Struct assignment copies every field of src in one step, including the box-mode
			// settings.
			this.parameter = src.parameter;
		}
	}
}
