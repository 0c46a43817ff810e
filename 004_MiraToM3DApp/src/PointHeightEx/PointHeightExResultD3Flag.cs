/*
 * Sets up the 3D flag for a point-height result: the flag sits at the height measurement position
 * and carries the same numbered text the 2D label shows.
 */
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.D3Measurement.PointHeightEx;


namespace MiraTo.M3DApp.PointHeightEx
{
	/// <summary>
	/// PointHeightExの計測結果のフラグ
	/// </summary>
	class PointHeightExResultD3Flag : MeasurementResultD3Flag<IPointHeightExResult>
	{
		#region MeasurementResultD3Flag<IPointHeightExResult> メンバ
		/// <summary>
		/// 
		/// </summary>
		public override void DefaultLocation()
		{
			Flag.Position = Result.PointHeight.HeightMeasurementPosition;
		}
		/// <summary>
		/// 
		/// </summary>
		public override void UpdateText()
		{
			string txt = PointHeightExResultTextUtility.CreateTextString(Numbering, Result);
			Text = txt;
		}
		#endregion
	}
}
