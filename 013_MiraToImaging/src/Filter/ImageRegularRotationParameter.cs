/*
 * Holds the rotation angle for ImageRegularRotation in a one-field packed struct. The Angle
 * property changes the stored struct, while the internal Parameters property hands the filter a
 * copy to pass to native code.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// 矩形回転画像作成フィルターのパラメータ
	/// </summary>
	public class ImageRegularRotationParameter : IVsFilterParameters
	{
		/// <summary>
		/// アンマネージド用構造体
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct VsiImageRegularRotationParameter
		{
			/// <summary>回転角</summary>
			public VsiRotationAngle Angle;
		}

		/// <summary>
		/// Private, unlike other parameter classes here, so the filter reads it only through
		/// Parameters.
		/// </summary>
		private VsiImageRegularRotationParameter parameter;

		/// <summary>
		/// コンストラクタ。指定なしの場合はデフォルト値が設定される。
		/// </summary>
		public ImageRegularRotationParameter()
		{
			// Defaults to a 90 degree turn.
			parameter.Angle = VsiRotationAngle.VsiRotationAngle90;
		}

		#region IVsFilterのメンバ

		/// <summary>
		/// クラスとして設定されたパラメータをバリデートする
		/// </summary>
		/// <returns>パラメータのバリデートに成功した場合は true、失敗した場合は false</returns>
		public bool Validate(IVsiImage image)
		{
			// Accepts any angle value; the image is not looked at.
			return true;
		}


		#endregion

		/// <summary>回転角（実際に使う時はこちらを利用）</summary>
		public VsiRotationAngle Angle
		{
			get { return this.parameter.Angle; }
			set { this.parameter.Angle = value; }
		}

		/// <summary>Filterコール時に使われるパラメータ構造体</summary>
		internal VsiImageRegularRotationParameter Parameters
		{
			// The struct is returned by value, so changes made through this property do not reach
			// the object.
			get { return parameter; }
		}

	}
}
