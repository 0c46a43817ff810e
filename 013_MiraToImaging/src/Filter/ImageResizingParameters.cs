/*
 * Holds the output width, height and resampling method for ImageResizingFilter in a packed struct
 * passed to native code. Width and Height start at 0, so Validate fails until both are set to
 * positive values. Only Lanczos and Hermite count as valid resampling methods.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// 画像拡大縮小フィルターのパラメータ
	/// </summary>
	public class ImageResizingParameters : IVsFilterParameters
	{
		/// <summary>アンマネージドな構造体</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct VsiResizingParameter
		{
			/// <summary>幅</summary>
			public int Width;
			/// <summary>高さ</summary>
			public int Height;
			/// <summary>再配置方法</summary>
			public VsiResampleType ResampleType;
		}

		/// <summary>フィルタ呼び出し時に利用されるアンマネージド構造体</summary>
		internal VsiResizingParameter parameter = new VsiResizingParameter();

		/// <summary>
		/// コンストラクタからの初期化です。Widthなし。
		/// </summary>
		public ImageResizingParameters()
		{
			// A 0 size means no size has been set; Validate rejects it, so the filter throws until
			// a size is given.
			this.parameter.Width = 0;
			this.parameter.Height = 0;
			// Lanczos is the default and one of the two methods Validate accepts.
			this.parameter.ResampleType = VsiResampleType.Lanczos;
		}

		#region IVsFilterParametersのメンバ

		/// <summary>
		/// 値のチェックをおこないます。
		/// </summary>
		/// <returns></returns>
		public bool Validate(IVsiImage image)
		{
			// For example, Width 800, Height 600 with Hermite passes, while Width 800 with Height
			// 0 fails whatever method is set.
			return this.parameter.Width > 0 && this.parameter.Height > 0 && (this.parameter.ResampleType == VsiResampleType.Lanczos ||
				   this.parameter.ResampleType == VsiResampleType.Hermite);
		}

		#endregion

		#region インスタンスプロパティ（パラメータ値入出力）

		/// <summary>幅</summary>
		public int Width
		{
			get { return this.parameter.Width; }
			// Width is stored unchecked; a non-positive value is caught only by Validate.
			set { this.parameter.Width = value; }
		}

		/// <summary>高さ</summary>
		public int Height
		{
			get { return this.parameter.Height; }
			// Height is stored unchecked and is checked only by Validate.
			set { this.parameter.Height = value; }
		}

		/// <summary>再配置方法</summary>
		public VsiResampleType ResampleType
		{
			get { return this.parameter.ResampleType; }
			// A method other than Lanczos or Hermite can be stored but will fail Validate.
			set { this.parameter.ResampleType = value; }
		}

		#endregion
	}
}
