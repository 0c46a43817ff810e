/*
 * Settings for the dynamic matrix filter: how many times to repeat it and which predefined matrix
 * to use, packed for native calls. A static helper asks native code which size a given matrix type
 * has. Validate requires a positive count and a matrix type whose underlying value is above zero.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// ダイナミック行列フィルタ用のパラメータ構造体
	/// </summary>
	public class FilterMatrixParameter : IVsFilterParameters
	{
		#region unmanaged structure

		/// <summary>アンマネージド用パラメータ</summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal unsafe struct VsiFilterMatrixParameter
		{
			/// <summary>フィルタの回数([1～]*)</summary>
			 public int FilterCount;
			/// <summary>行列タイプ</summary>
			public VsiFilterMatrixTypes MatrixType;
		}

		#endregion

		/// <summary>プライベート構造体変数</summary>
		internal VsiFilterMatrixParameter parameter;

		/// <summary>
		/// MatrixTypeに対応するサイズを返す
		/// </summary>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern VsiFilterSize VsiGetFilterSize(VsiFilterMatrixTypes type);

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FilterMatrixParameter()
		{
			// Defaults to one pass with SMO3_1, which passes Validate.
			parameter.FilterCount = 1;
			parameter.MatrixType = VsiFilterMatrixTypes.SMO3_1;
		}

		#region IVsFilterのメンバ

		/// <summary>
		/// クラスとして設定されたパラメータをバリデートする
		/// </summary>
		/// <returns>パラメータのバリデートに成功した場合は true、失敗した場合は false</returns>
		public bool Validate(IVsiImage image)
		{
			// The enum is compared by its numeric value, so any type at or below zero fails. A
			// Count of 0 fails as well, for example.
			return parameter.FilterCount > 0 &&
				   parameter.MatrixType > 0;
		}

		#endregion

		#region instance property(int)

		/// <summary>フィルタの回数</summary>
		public int Count
		{
			// The count is stored without checks; out-of-range values only show up in Validate.
			get
			{
				return parameter.FilterCount;
			}
			set
			{
				parameter.FilterCount = value;
			}
		}

		#endregion

		#region instance property(list)

		/// <summary>FilterTypes</summary>
		public VsiFilterMatrixTypes MatrixType
		{
			// The matrix type is stored as given and checked only by Validate.
			get
			{
				return parameter.MatrixType;
			}
			set
			{
				parameter.MatrixType = value;
			}
		}

		#endregion

		#region static メンバ
		/// <summary>
		/// MatrixTypeに対応するサイズを返す
		/// </summary>
		/// <param name="type">行列タイプ（一種類を指定）</param>
		/// <returns>行列説明に対応するサイズ。</returns>
		public static VsiFilterSize GetFilterSize(VsiFilterMatrixTypes type)
		{
			// Stateless, with no instance needed; the native routine maps a type to its size.
			return VsiGetFilterSize(type);
		}
		#endregion

	}
}
