using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.PointHeightEx
{
	/// <summary>
	/// 拡張点高さ計測 (円・2直線交点・相対点) の結果を描画するクラスのインタフェース。
	/// コントローラが図形と高さ測定位置の表示を切り替える。
	/// </summary>
	internal interface IPointHeightExResultDrawer : IMeasurementResultDrawer
	{
		/// <summary>高さ測定位置を表示するか</summary>
		bool HeightMeasurementPosVisible { get; set; }

		/// <summary>計測図形を表示するか</summary>
		bool FigureVisible { get; set; }
	}
}
