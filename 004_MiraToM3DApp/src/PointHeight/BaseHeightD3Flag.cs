/*
 * Places and labels the same base-plane marker in the 3D view. The flag sits at the result's
 * location, and its text is built by the same helper as the 2D label, so both views show the same
 * text.
 */
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.PointHeight
{
  /// <summary>
  /// 高さ計測の基準面ラベル
  /// </summary>
  internal sealed class BaseHeightD3Flag : MeasurementResultD3Flag<BaseHeightData>
  {
    /// <see cref="MeasurementResultD3Flag&lt;T&gt;.DefaultLocation" />
    public override void DefaultLocation()
    {
      Flag.Position = Result.Location;
    }

    /// <see cref="MeasurementResultD3Flag&lt;T&gt;.UpdateText" />
    public override void UpdateText()
    {
      string text = PointHeightResultTextUtility.CreateBaseHeightTextString(this);
      base.Text = text;
    }
  }
}
