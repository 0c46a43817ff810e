/*
 * Wraps the fixed block of fourteen doubles that the native roughness measurement writes, and
 * exposes each one as a read-only property. SurfaceRoughness.Measure builds instances internally
 * from a filled struct; the public constructor gives an all-zero result. The values are copied in
 * at construction, so a result is not changed by later measurements.
 */
using System.Runtime.InteropServices;
using MiraTo;

namespace MiraTo.Imaging
{
	/// <summary>
	/// 表面粗さを測定した結果を格納したクラスです。
	/// </summary>
	public class SurfaceRoughnessResult
	{
		/// <summary>
		/// With Pack=1, fourteen doubles make a 112-byte block. Its field order must match what the
		/// native measurement writes; moving one field would misassign every value from that point
		/// on.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct VsiMeasureSurfaceRoughnessResult
		{
			public double Rz;
			public double Rc;
			public double Rt;
			public double Ra;
			public double Rq;
			public double Rsk;
			public double Rku;
			public double RSm;
			public double Rdq;
			public double Rk;
			public double Rpk;
			public double Mr1;
			public double Rvk;
			public double Mr2;
		}
		/// <summary>
		/// Held by value, so each result keeps its own copy of the measured numbers.
		/// </summary>
		internal VsiMeasureSurfaceRoughnessResult result;
		/// <summary>
		/// 空の測定結果を作成します。
		/// </summary>
		public SurfaceRoughnessResult()
			:this(new VsiMeasureSurfaceRoughnessResult())
		{
		}
		/// <summary>
		/// Used by Measure after the native call; the struct passed in is copied into the field.
		/// </summary>
		internal SurfaceRoughnessResult(VsiMeasureSurfaceRoughnessResult result)
		{
			this.result = result;
		}
		/// <summary>
		/// 最大高さRz算出結果を取得します。
		/// </summary>
		public double Rz
		{
			get
			{
				// Each getter returns the value exactly as the native code wrote it; a result made
				// with the parameterless constructor returns 0 for every property.
				return result.Rz;
			}
		}
		/// <summary>
		/// Rc算出結果を取得します。
		/// </summary>
		public double Rc
		{
			get
			{
				return result.Rc;
			}
		}
		/// <summary>
		/// 最大山谷高さRt算出結果を取得します。
		/// </summary>
		public double Rt
		{
			get
			{
				return result.Rt;
			}
		}
		/// <summary>
		/// 算術平均粗さRa算出結果を取得します。
		/// </summary>
		public double Ra
		{
			get
			{
				return result.Ra;
			}
		}
		/// <summary>
		/// 二乗平均平方根粗さRq算出結果を取得します。
		/// </summary>
		public double Rq
		{
			get
			{
				return result.Rq;
			}
		}
		/// <summary>
		/// 歪度Rsk算出結果を取得します。
		/// </summary>
		public double Rsk
		{
			get
			{
				return result.Rsk;
			}
		}
		/// <summary>
		/// 尖度Rku算出結果を取得します。
		/// </summary>
		public double Rku
		{
			get
			{
				return result.Rku;
			}
		}
		/// <summary>
		/// 局部山頂平均間隔RSm算出結果を取得します。
		/// </summary>
		public double RSm
		{
			get
			{
				return result.RSm;
			}
		}
		/// <summary>
		/// 二乗平均平方根傾斜Rdq算出結果を取得します。
		/// </summary>
		public double Rdq
		{
			get
			{
				return result.Rdq;
			}
		}
		/// <summary>
		/// 負荷曲線の中心部の直線のZ軸方向の幅を表すRk算出結果を取得します。
		/// </summary>
		public double Rk
		{
			get
			{
				return result.Rk;
			}
		}
		/// <summary>
		///負荷曲線の高さ方向の最高点から中心部の直線への立ち上がり部の平均高さを表すRpk算出結果を取得します。
		/// </summary>
		public double Rpk
		{
			get
			{
				return result.Rpk;
			}
		}
		/// <summary>
		/// 負荷曲線の中心部の直線と粗さ曲線の交点の切断比Mr1算出結果を取得します。
		/// </summary>
		public double Mr1
		{
			get
			{
				return result.Mr1;
			}
		}
		/// <summary>
		/// 負荷曲線の中心部の直線から粗さ曲線の最低点までの高さの平均値を表すRvk算出結果を取得します。
		/// </summary>
		public double Rvk
		{
			get
			{
				return result.Rvk;
			}
		}
		/// <summary>
		/// 負荷曲線の中心部の直線と粗さ曲線の交点の切断比Mr2算出結果を取得します。
		/// </summary>
		public double Mr2
		{
			get
			{
				return result.Mr2;
			}
		}
	}
}
