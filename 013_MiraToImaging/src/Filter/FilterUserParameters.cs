/*
 * Holds a user-defined filter matrix of up to 81 integers with a size, gain and bias, in a packed
 * struct passed to native code. The constructor allocates and zeroes the array, so entries can be
 * read or written by index right away. Validate accepts any combination, so nothing here stops a
 * gain of 0 or entries beyond the chosen size.
 */
using System;
using System.Runtime.InteropServices;

using MiraTo.Win32;

namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// ユーザー定義フィルタ用のパラメータ
	/// </summary>
	public class FilterUserParameters : IVsFilterParameters
	{
		/// <summary>
		/// アンマネージド用構造体
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal unsafe struct VsiFilterUserParameter
		{
			/// <summary>フィルタ用行列のタイプ</summary>
			public VsiFilterSize FilterSize;
			/// <summary>行列定義値（最大81）</summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 81)]
			public int[] Matrix;
			/// <summary>除数値</summary>
			public int Gain;
			/// <summary>加算値</summary>
			public int Bias;
		}

		/// <summary>フィルタ呼び出し時に使われるstruct変数</summary>
		internal VsiFilterUserParameter parameter;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FilterUserParameters()
		{
			// Starts with Size3_3, all matrix entries 0, and Gain and Bias at 0.
			parameter.FilterSize = VsiFilterSize.Size3_3;
			// The array length must stay 81 to match SizeConst in the marshalled layout.
			parameter.Matrix = new int[81];
			Array.Clear(parameter.Matrix, 0, parameter.Matrix.Length);
			parameter.Gain = 0;
			parameter.Bias = 0;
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

		/// <summary>
		/// フィルタ用マトリクスサイズ
		/// </summary>
		public VsiFilterSize Size
		{
			get { return parameter.FilterSize; }
			set
			{
				// Changing the size does not clear or resize the array; entries outside the new
				// size keep their values.
				parameter.FilterSize = value;
			}
		}

		/// <summary>除数値</summary>
		public int Gain
		{
			get { return parameter.Gain; }
			set
			{
				// Gain is described as the divisor; the value is stored unchecked.
				parameter.Gain = value;
			}
		}


		/// <summary>加算値</summary>
		public int Bias
		{
			get { return parameter.Bias; }
			set
			{
				// Bias is described as the value added; it is stored unchecked.
				parameter.Bias = value;
			}
		}

		/// <summary>
		/// 行列に入る値を取得(インデックス可)
		/// </summary>
		/// <param name="index">インデックス</param>
		/// <returns>指定位置の行列の値</returns>
		public int GetMaxtrix(int index)
		{
			// Valid indices are 0 through 80; any other index throws IndexOutOfRangeException.
			return parameter.Matrix[index];
		}

		/// <summary>
		/// 行列に値を入力
		/// </summary>
		/// <param name="index">位置</param>
		/// <param name="m">値</param>
		public void SetMatrix(int index, int m)
		{

			// Writes one entry in place; the layout of entries by row is up to the caller.
			parameter.Matrix[index] = m;
		}

	}
}
