/*
 * Configures the lookup-table transformation: a table type plus the settings each type uses, such
 * as quantization, an extract range, gamma, contour spacing and widths, and a histogram base
 * value. The constructor zeroes the whole packed struct and then sets a working default for each
 * field, so every field has a defined value before any native call. Each property maps to one
 * struct field with no range checks, and Validate accepts everything, so bad values reach the
 * native routine unchanged.
 */
using System;
using System.Runtime.InteropServices;

using MiraTo.Win32;

namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// テーブル変換
	/// </summary>
	public class LookUpTableTransformationParameters : IVsFilterParameters
	{
		#region unmanaged structure

		/// <summary>
		/// Sequential layout with Pack = 1; the double FilterGamma lies after the ints with no
		/// padding, so field order must match the native definition exactly.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct VsiFilterLookUpTableTransformationParameter
		{
			/// <summary>テーブル変換内容</summary>
			public VsiFilterLookUpTableType FilterLookUpTableType;
			/// <summary>Parallel用パラメータ（型無視）</summary>
			public int FilterParallel;
			/// <summary>非Parallel用パラメータ</summary>
			public int FilterNotParallel;
			/// <summary>Quantization用パラメータ</summary>
			public int FilterQuantization;
			/// <summary>抽出レンジ</summary>
			public VsRange FilterExtract;
			/// <summary>Gamma値</summary>
			public double FilterGamma;
			/// <summary>等高線間隔</summary>
			public int FilterContourLine;
			/// <summary>等高線幅</summary>
			public int FilterContourWidth;
			/// <summary>線形等高線間隔</summary>
			public int FilterContourLinearLine;
			/// <summary>線形等高線幅</summary>
			public int FilterContourLinearWidth;
			/// <summary>ヒストグラムを平坦化・正規化する基準値</summary>
			public int HistgramCorrectionBaseValue;
		}

		#endregion

		/// <summary>構造体変数</summary>
		internal VsiFilterLookUpTableTransformationParameter parameter;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		unsafe public LookUpTableTransformationParameters()
		{
			// fixed pins this object's struct field so its address can go to ZeroMemory.
			fixed (VsiFilterLookUpTableTransformationParameter* pParam = &this.parameter)
			{
				// Zeroes every byte, including FilterParallel and FilterNotParallel, which are not
				// set below and so stay 0.
				Kernel32.ZeroMemory(pParam, (uint)sizeof(VsiFilterLookUpTableTransformationParameter));
			}

			// NotParallel is the default table type.
			this.parameter.FilterLookUpTableType = VsiFilterLookUpTableType.NotParallel;
			// Quantization defaults to 4.
			this.parameter.FilterQuantization = 4;
			// The extract range defaults to the full 0 to 255.
			this.parameter.FilterExtract.Lo = 0;
			this.parameter.FilterExtract.Hi = 255;
			// Gamma defaults to 0.5.
			this.parameter.FilterGamma = 0.5;
			// Both contour spacings default to 4 and both widths to 10.
			this.parameter.FilterContourLine = 4;
			this.parameter.FilterContourWidth = 10;
			this.parameter.FilterContourLinearLine = 4;
			this.parameter.FilterContourLinearWidth = 10;
			// The histogram base value defaults to 128.
			this.parameter.HistgramCorrectionBaseValue = 128;
		}


		#region IVsFilterのメンバ

		/// <summary>
		/// クラスとして設定されたパラメータをバリデートする
		/// </summary>
		/// <returns>パラメータのバリデートに成功した場合は true、失敗した場合は false</returns>
		public bool Validate(IVsiImage image)
		{
			// Accepts every combination of values; the image is not looked at.
			return true;
		}

		#endregion

		#region インスタンスプロパティ

		/// <summary>テーブル変換内容</summary>
		public VsiFilterLookUpTableType Type
		{
			get
			{
				return this.parameter.FilterLookUpTableType;
			}
			set
			{
				// Choosing a table type decides which of the fields below the native routine uses.
				this.parameter.FilterLookUpTableType = value;
			}
		}

		/// <summary>Parallel用パラメータ（型無視）</summary>
		public int FilterParallel
		{
			get
			{
				return this.parameter.FilterParallel;
			}
			set
			{
				// Stored as given; the field is described as having its type ignored.
				this.parameter.FilterParallel = value;
			}
		}

		/// <summary>非Parallel用パラメータ</summary>
		public int FilterNotParallel
		{
			get
			{
				return this.parameter.FilterNotParallel;
			}
			set
			{
				// Stored as given, with a default of 0 from the zeroing.
				this.parameter.FilterNotParallel = value;
			}
		}

		/// <summary>Quantization用パラメータ</summary>
		public int FilterQuantization
		{
			get
			{
				return this.parameter.FilterQuantization;
			}
			set
			{
				// Stored unchecked; a value of 0 is not rejected.
				this.parameter.FilterQuantization = value;
			}
		}

		/// <summary>抽出レンジ</summary>
		public VsRange FilterExtract
		{
			get
			{
				return this.parameter.FilterExtract;
			}
			set
			{
				// VsRange is a struct, so the getter returns a copy; changing Lo or Hi on that
				// copy does not update the parameter.
				this.parameter.FilterExtract = value;
			}
		}

		/// <summary>Gamma値</summary>
		public double FilterGamma
		{
			get
			{
				return this.parameter.FilterGamma;
			}
			set
			{
				// Stored as given, including 0 or negative values.
				this.parameter.FilterGamma = value;
			}
		}

		/// <summary>等高線間隔</summary>
		public int FilterContourLine
		{
			get
			{
				return this.parameter.FilterContourLine;
			}
			set
			{
				// The contour spacing is stored unchecked.
				this.parameter.FilterContourLine = value;
			}
		}

		/// <summary>等高線幅</summary>
		public int FilterContourWidth
		{
			get
			{
				return this.parameter.FilterContourWidth;
			}
			set
			{
				// The contour width is stored unchecked.
				this.parameter.FilterContourWidth = value;
			}
		}

		/// <summary>線形等高線間隔</summary>
		public int FilterContourLinearLine
		{
			get
			{
				return this.parameter.FilterContourLinearLine;
			}
			set
			{
				// The linear contour spacing is stored unchecked.
				this.parameter.FilterContourLinearLine = value;
			}
		}

		/// <summary>線形等高線幅</summary>
		public int FilterContourLinearWidth
		{
			get
			{
				return this.parameter.FilterContourLinearWidth;
			}
			set
			{
				// The linear contour width is stored unchecked.
				this.parameter.FilterContourLinearWidth = value;
			}
		}

		/// <summary>ヒストグラムを平坦化・正規化する基準値</summary>
		public int HistgramCorrectionBaseValue
		{
			get
			{
				return this.parameter.HistgramCorrectionBaseValue;
			}
			set
			{
				// The histogram base value is stored unchecked.
				this.parameter.HistgramCorrectionBaseValue = value;
			}
		}

		#endregion

	}
}
