using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.PointHeight
{
  /// <summary>
  /// 高さ計測の基準面テキストグループです。
  /// </summary>
  /// <typeparam name="T">テキストの種類</typeparam>
  internal class BaseHeightTextGroup<T> : MeasurementResultTextGroup<T, BaseHeightData>
    where T : IMeasurementResultText, new()
  {
  }
}
