using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.PointHeightEx
{
	/// <summary>
	/// 拡張点高さ計測の結果テキストのグループ
	/// </summary>
	internal interface IPointHeightExResultTextGroup : IMeasurementResultTextGroup
	{
	}
}
