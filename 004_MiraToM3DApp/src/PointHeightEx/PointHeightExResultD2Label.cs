/*
 * Places and labels the 2D balloon for a point-height result. The balloon is anchored at the
 * result's PointHeight location with a 10 by 10 offset, and its text comes from the same formatter
 * the 3D flag uses.
 */
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.D3Measurement.PointHeightEx;


namespace MiraTo.M3DApp.PointHeightEx
{
	/// <summary>
	/// PointHeightExの結果のラベル
	/// </summary>
	class PointHeightExResultD2Label : MeasurementResultD2Label<PointHeightExResultBalloon, IPointHeightExResult>
	{
		#region MeasurementResultD2Label<PointHeightExResultBalloon,IPointHeightExResult> メンバ
		/// <summary>
		/// 
		/// </summary>
		public override void DefaultLocation()
		{
			D2LabelModel.Baloon.Location = Result.PointHeight.Location;
			D2LabelModel.Baloon.BalloonOffset = new System.Drawing.Point(10, 10);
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
