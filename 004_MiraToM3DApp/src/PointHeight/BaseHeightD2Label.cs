/*
 * Places and labels the base-plane marker of a point-height measurement in the 2D view. The
 * balloon is anchored at the result's location with a fixed 10,10 offset, and its text comes from
 * the shared point-height text helper.
 */
using System.Drawing;
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.PointHeight
{
  /// <summary>
  /// 高さ計測の基準面ラベル
  /// </summary>
  internal sealed class BaseHeightD2Label
    : MeasurementResultD2Label<PointHeightResultBalloon, BaseHeightData>
  {
    /// <see cref="MeasurementResultD2Label&lt;TBalloon, T&gt;.DefaultLocation" />
    public override void DefaultLocation()
    {
      D2LabelModel.Baloon.Location = Result.Location;
      D2LabelModel.Baloon.BalloonOffset = new Point(10, 10);
    }

    /// <see cref="MeasurementResultD2Label&lt;TBalloon, T&gt;.UpdateText" />
    public override void UpdateText()
    {
      string text = PointHeightResultTextUtility.CreateBaseHeightTextString(this);
      base.Text = text;
    }
  }
}
