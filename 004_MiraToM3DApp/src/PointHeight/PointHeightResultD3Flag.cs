/*
 * Puts a point-height result's 3D flag at the result's location and fills it with the same
 * numbered height text that the 2D label uses.
 */
using System;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.PointHeight
{
    // 点高さ用3Dフラグ
    internal class PointHeightResultD3Flag : MeasurementResultD3Flag<PointHeightResult>
    {
        public override void DefaultLocation()
        {
            this.Flag.Position = this.Result.Location;
        }

        // 結果により文字列を更新する
        public override void UpdateText()
        {
            String text = PointHeightResultTextUtility.CreatePointHeightTextString(this.Numbering, this);
            this.Text = text;
        }
    }
}
