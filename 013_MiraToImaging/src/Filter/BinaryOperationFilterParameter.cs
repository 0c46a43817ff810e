/*
 * Settings for BinaryOperationFilter, kept in a packed struct that the filter passes by ref to
 * native code. The properties read and write that struct directly, ImageData can only be set, and
 * OutputCondition has no property here, so it stays at its default value. The constructor picks
 * Add with a constant of 0, no second image and High for both bit-operation settings.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// BinaryOperationFilter 用のパラメータ
	/// </summary>
	public class BinaryOperationFilterParameter : IVsFilterParameters
	{
		#region unmanaged structure

		/// <summary>
		/// Field order and Pack = 1 set the native layout, so adding, removing or reordering fields
		/// changes what the native side reads.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct VsiFilterBinaryOperationParameter
		{
			/// <summary>演算タイプ</summary>
			public VsiBinaryOperationTypes Operation;
			/// <summary>画像データ</summary>
			public IntPtr ImageData;
			/// <summary>定数値</summary>
			public int Constant;
			/// <summary>出力条件</summary>
			public VsiFilterOutputCondition OutputCondition;
			/// <summary>処理対象入力画像ビットのどれと演算するかの設定</summary>
			public VsiFilterBitsOperationType SmallBitsOperationType;
			/// <summary>処理対象出力画像ビットのどれと演算するかの設定</summary>
			public VsiFilterBitsOperationType LargeBitsOperationType;
		}

		#endregion

		#region Properties (Restricted Setting) 

		/// <summary>演算タイプ</summary>
		public VsiBinaryOperationTypes Operation
		{
			get { return this.parameter.Operation; }
			// Operation chooses which arithmetic the native routine applies.
			set { this.parameter.Operation = value; }
		}

		/// <summary>画像データ</summary>
		public IntPtr ImageData
		{
			// Write-only; the pointer is stored as given, and the caller must keep the data it
			// points to alive through the filter call.
			set { this.parameter.ImageData = value; }
		}

		/// <summary>定数値</summary>
		public int Constant
		{
			get { return this.parameter.Constant; }
			// Constant is stored as given, with no range check.
			set { this.parameter.Constant = value; }
		}

		/// <summary>処理対象入力画像ビットのどれと演算するかの設定</summary>
		public VsiFilterBitsOperationType SmallBitsOperationType
		{
			get { return this.parameter.SmallBitsOperationType; }
			// Selects which bits of the input image take part in the operation.
			set { this.parameter.SmallBitsOperationType = value; }
		}

		/// <summary>処理対象出力画像ビットのどれと演算するかの設定</summary>
		public VsiFilterBitsOperationType LargeBitsOperationType
		{
			get { return this.parameter.LargeBitsOperationType; }
			// Selects which bits of the output image take part in the operation.
			set { this.parameter.LargeBitsOperationType = value; }
		}

		#endregion

		/// <summary>構造体変数</summary>
		internal VsiFilterBinaryOperationParameter parameter;

		/// <summary>
		/// コンストラクタ。指定なしの場合はデフォルト値が設定される。
		/// </summary>
		public BinaryOperationFilterParameter()
		{
			// IntPtr.Zero means no second image until ImageData is set.
			this.parameter.Operation = VsiBinaryOperationTypes.Add;
			this.parameter.ImageData = IntPtr.Zero;
			this.parameter.Constant = 0;
			this.parameter.SmallBitsOperationType = VsiFilterBitsOperationType.High;
			this.parameter.LargeBitsOperationType = VsiFilterBitsOperationType.High;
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

	}
}
