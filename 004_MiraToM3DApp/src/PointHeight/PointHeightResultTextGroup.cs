/*
 * Text group for point-height results that reports true for SelectedResultUnclip on every
 * instance; everything else comes from the generic base group.
 */
using System;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.D3Measurement.PointHeight;

namespace MiraTo.M3DApp.PointHeight
{
    // 点高さ用計測結果のテキストグループ
    internal class PointHeightResultTextGroup<T>
        : MeasurementResultTextGroup<T, PointHeightResult>
        where T : IMeasurementResultText, new()
    {
        // 選択時にクリッピング領域を使わないか
        public override Boolean SelectedResultUnclip
        {
            get { return true; }
        }
    }
}
