using System.Drawing;
using MiraTo.M3DApp;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DStandard
{
	/// <summary>
	/// 3D簡易版の3Dビュー用の各設定
	/// </summary>
	class M3DStandardD3ViewConfig : D3ViewConfig
	{
		//変数-------------------------------------------------------

		/// <summary>
		/// X,Y軸スケール種別
		/// </summary>
		private D3ViewXYAxesScaleType xyAxesScaleType;

		/// <summary>
		/// 最大分割数
		/// </summary>
		private Size maxResolution;

		//コンストラクタ-------------------------------------------

		// 主な機能 ：標準コンストラクタ
		// パラメータ：なし
		// 返り値   ：なし
		// 備考     ：なし
		////////////////////////////////////////
		public M3DStandardD3ViewConfig()
		{
			// Copies the base defaults when the object is built. The setters below then replace
			// them without touching the base class.
			xyAxesScaleType = base.XYAxesScaleType;
			maxResolution = base.MaxResolution;
		}

		//プロパティ---------------------------------------------------

		/// <summary>
		/// X,Y軸スケール種別(Decorator)
		/// </summary>
		public override D3ViewXYAxesScaleType XYAxesScaleType
		{
			// Overrides return the local copies, so any value set later wins over the base
			// default.
			get { return xyAxesScaleType; }
		}

		/// <summary>
		/// 最大分割数
		/// </summary>
		public override Size MaxResolution
		{
			get { return maxResolution; }
		}

		//メソッド-----------------------------------------------------

		/// <summary>
		/// X,Y軸スケール種別の設定
		/// </summary>
		public void SetXYAxesScaleType(D3ViewXYAxesScaleType value)
		{
			xyAxesScaleType = value;
		}

		/// <summary>
		/// 最大分割数の設定
		/// </summary>
		public void SetMaxResolution(Size value)
		{
			// Values are stored as given, with no range check.
			maxResolution = value;
		}
	}
}
