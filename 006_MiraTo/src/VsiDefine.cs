using System;

namespace MiraTo
{
	/// <summary>
	/// 画素値を読み書きするチャンネル（DorveTra.dll には Int32 で渡します）
	/// </summary>
	public enum VsiChannel : int
	{
		/// <summary>
		/// チャンネルを区別しない（濃淡画像の画素値、カラー画像では輝度）
		/// </summary>
		Indifference = 0,
		Red = 1,
		Green = 2,
		Blue = 3,
	}

	/// <summary>
	/// 画像データの原点位置（VsiImageData.Origin、Int32）
	/// </summary>
	public enum VsiOrigin : int
	{
		/// <summary>
		/// 左上原点：Scan0 が最上行
		/// </summary>
		Upper = 0,
		/// <summary>
		/// 左下原点：Scan0 が最下行（DIB と同じ並び）
		/// </summary>
		Lower = 1,
		BOTTOM_LEFT = Lower,
	}

	/// <summary>
	/// VsiAllocImageDataEx の画素メモリの確保方法（値はそのまま DorveTra.dll に渡します）
	/// </summary>
	public enum VsiMemMode : int
	{
	}

	/// <summary>
	/// 方程式の種類（画像校正の座標系と、VSMath.dll の近似式で使います）
	/// </summary>
	public enum VsiEquationTypes : int
	{
		/// <summary>線形</summary>
		Linear,
		/// <summary>点対称</summary>
		PointSymmetrical,
		/// <summary>線対称</summary>
		LineSymmetrical,
		/// <summary>一般式</summary>
		OrdinaryEquation,
		/// <summary>一次関数 y = A + Bx</summary>
		LinearFunction,
		/// <summary>二次関数 y = A + Bx + Cx^2</summary>
		QuadraticFunction,
	}

	/// <summary>
	/// チェック対象とするHASPの種類（ビットの組合せ）
	/// </summary>
	[Flags]
	public enum VsiHaspTypes : uint
	{
		None = 0,
		USB = 0x1,
		Net = 0x10,
		All = USB | Net,
	}
}
