/*
 * Holds the settings for the morphology filters: lattice, connectivity, repeat count and the value
 * treated as on. It keeps them in a packed struct that the filters pin and pass to native code.
 * Validate checks lattice and connectivity through Validator, keeps the count within 1 to 50 and
 * keeps the on value between 0 and the image's MaxValue. The checks run in that order and stop at
 * the first failure.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// モルフォロジーフィルタ（拡張版）用のパラメータです。
	/// </summary>
	public class MorphFilterParameter2 : IVsFilterParameters
	{
		// アンマネージ構造体
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct VsiFilterMorphParameter2
		{
			/// <summary>格子方法</summary>
			public VsiLattice Lattice;
			/// <summary>8連結、4連結</summary>
			public VsiConnection Connection;
			/// <summary>置換回数</summary>
			public int NumberOfTimes;
			/// <summary>白とする輝度値</summary>
			public int MaskOnValue;
		}

		/// <summary>
		/// These bounds are inclusive: 1 and 50 pass, while 0 and 51 fail.
		/// </summary>
		private const int	MinNumberOfTimes		=	1;
		private const int	MaxNumberOfTimes		=	50;

		/// <summary>構造体変数</summary>
		internal VsiFilterMorphParameter2 parameter;

		/// <summary>
		/// コンストラクタからの初期化です。
		/// </summary>
		public MorphFilterParameter2()
		{
			// Defaults to a hexagon lattice, 8-connectivity, one pass and an on value of 255.
			this.parameter.Lattice = VsiLattice.Hexagon;
			this.parameter.Connection = VsiConnection.Eight;
			// 255 passes only for images whose MaxValue is at least 255.
			this.parameter.MaskOnValue = 255;
			this.parameter.NumberOfTimes = MinNumberOfTimes;
		}

		#region Properties

		/// <summary>格子方法</summary>
		public VsiLattice Lattice
		{
			get { return this.parameter.Lattice; }
			set
			{
				this.parameter.Lattice = value;
			}
		}

		/// <summary>8連結、4連結</summary>
		public VsiConnection Connection
		{
			get { return this.parameter.Connection; }
			set
			{
				this.parameter.Connection = value;
			}
		}

		/// <summary>置換回数</summary>
		public int NumberOfTimes
		{
			get { return this.parameter.NumberOfTimes; }
			set
			{
				// Stored unchecked; out-of-range counts are caught only by Validate.
				this.parameter.NumberOfTimes = value;
			}
		}

		/// <summary>白とする輝度値</summary>
		public int MaskOnValue
		{
			get { return this.parameter.MaskOnValue; }
			set
			{
				// Stored unchecked; Validate compares it with the image passed to it.
				this.parameter.MaskOnValue = value;
			}
		}

		#endregion


		#region IVsFilterのメンバ

		/// <summary>
		/// クラスとして設定されたパラメータをバリデートする
		/// </summary>
		/// <returns>パラメータのバリデートに成功した場合は true、失敗した場合は false</returns>
		public bool Validate(IVsiImage image)
		{
			// Lattice and connection checks are delegated to Validator.
			if (!Validator.ValidateLattice(this.parameter.Lattice))
			{
				return false;
			}
			if (!Validator.ValidateConnection(this.parameter.Connection))
			{
				return false;
			}
			if (!ValidateNumberOfTimes(this.parameter.NumberOfTimes))
			{
				return false;
			}
			if (!ValidateMaskOnValue(image, this.parameter.MaskOnValue))
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Returns false for any count outside MinNumberOfTimes to MaxNumberOfTimes.
		/// </summary>
		private bool ValidateNumberOfTimes(int value)
		{
			if ((value < MinNumberOfTimes) || (value > MaxNumberOfTimes))
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Needs the image to read its MaxValue, so this is the only check that depends on the
		/// image.
		/// </summary>
		private bool ValidateMaskOnValue(IVsiImage image, int value)
		{
			if (value < 0)
			{
				return false;
			}

			// For example, with a MaxValue of 255, a value of 256 fails and 255 passes.
			if (value > image.MaxValue)
			{
				return false;
			}
			return true;
		}
		#endregion
	}

}
