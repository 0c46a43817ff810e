/*
 * Binds point-height results to the balloon label. It places the balloon at the result's location
 * with a 10,10 offset and builds the text from the result's number and height.
 */
using System;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.PointHeight
{
    internal class PointHeightResultD2Label
        : MeasurementResultD2Label<PointHeightResultBalloon, PointHeightResult>
    {
        public override void DefaultLocation()
        {
            this.D2LabelModel.Baloon.Location = this.Result.Location;
            this.D2LabelModel.Baloon.BalloonOffset = new System.Drawing.Point(10, 10);
        }

        // 結果から文字列を更新する
        public override void UpdateText()
        {
            // The text comes from the shared utility, so 2D labels and 3D flags show the same
            // string.
            String text = PointHeightResultTextUtility.CreatePointHeightTextString(this.Numbering, this);
            this.Text = text;
        }
    }
}
