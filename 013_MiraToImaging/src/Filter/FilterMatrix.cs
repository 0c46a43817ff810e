/*
 * Fetches a predefined filter matrix of a given type from native code and exposes its size, gain,
 * bias, total and entries. GetFilterMatrix must run first, because until then the struct is all
 * defaults and its Matrix array is null. Entries are stored row by row, and the row width is
 * derived from FilterSize.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// マトリクス行列の情報
	/// </summary>
	public class FilterMatrix
	{
		/// <summary>
		/// Packed sequential layout filled by the native call; Matrix is marshalled as a fixed
		/// block of 81 ints.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		private struct VsiFilterMatrix
		{
			/// <summary>
			/// MatrixType is the type that was requested.
			/// </summary>
			public VsiFilterMatrixTypes MatrixType;
			public VsiFilterSize FilterSize;
			/// <summary>
			/// SizeConst must match the native array length, or the copy back will misalign Gain,
			/// Bias and Total.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 81)]
			public int[] Matrix;
			public int Gain;
			public int Bias;
			public int Total;
		}

		/// <summary>アンマネージ構造体</summary>
		private VsiFilterMatrix matrix;

		/// <summary>
		/// The out struct is filled entirely by native code; the marshaller creates the Matrix
		/// array from the 81 values.
		/// </summary>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void VsiGetFilterMatrix(
			VsiFilterMatrixTypes type,
			out VsiFilterMatrix pMatrix
		);

		/// <summary>フィルタのサイズを取得</summary>
		public VsiFilterSize FilterSize
		{
			// Every getter returns a field of the last fetched matrix, or a default value before
			// any fetch.
			get { return this.matrix.FilterSize; }
		}

		/// <summary>Matrixを演算する際の除数値</summary>
		public int Gain
		{
			// Gain is described as the divisor used when applying the matrix.
			get { return this.matrix.Gain; }
		}

		/// <summary>Matrixを演算する際に加算する値</summary>
		public int Bias
		{
			// Bias is the value added when applying the matrix.
			get { return this.matrix.Bias; }
		}

		/// <summary>マトリクスのトータルサイズを返す</summary>
		public int Total
		{
			// Total comes straight from native code and is not recomputed here.
			get { return this.matrix.Total; }
		}


		/// <summary>行列の取得</summary>
		/// <param name="type">取得する行列の種類</param>
		public void GetFilterMatrix(VsiFilterMatrixTypes type)
		{
			// This overwrites the whole cached struct. GetMatrix then reads index
			// (FilterSize*2+1)*j+i, so if FilterSize casts to 1, each row is 3 wide and
			// GetMatrix(2,1) reads index 5.
			VsiGetFilterMatrix(type, out this.matrix);
		}

		/// <summary>
		/// matrix配列の指定位置から行列の値を取得する
		/// </summary>
		/// <param name="i"></param>
		/// <param name="j"></param>
		/// <returns></returns>
		public int GetMatrix(int i, int j)
		{
			// [size*2+1] * j + i
			return this.matrix.Matrix[((int)this.matrix.FilterSize * 2 + 1) * j + i];
		}
	}
}
