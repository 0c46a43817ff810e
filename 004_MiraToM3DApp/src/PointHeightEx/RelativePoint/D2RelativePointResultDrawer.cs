/*
 * Draws every relative-point result from the shared result collection in the 2D view. Unselected
 * results are drawn first with the standard setting, and the selected one is drawn last with its
 * own setting so that it ends up on top. Nothing is drawn while the drawer is disabled or when
 * there are no relative-point results.
 */
using System.Drawing;

using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.D2Model;
using MiraTo.D2Model.Drawing;

using MiraTo.M3DApp.Special;

using MiraTo.M3DApp.Common;

namespace MiraTo.M3DApp.PointHeightEx.RelativePoint
{
	class D2RelativePointResultDrawer : RelativePointResultDrawer , ID2Model
	{
		D2PointHeightExMeasurementPosDrawer relativePointDrawer;

		public D2RelativePointResultDrawer(ResultCollection results)
			: base(results)
		{
			relativePointDrawer = new D2PointHeightExMeasurementPosDrawer();
			relativePointDrawer.Enabled = true;
		}

		#region ID2Model メンバ

		/// <summary>
		/// 表示サポート
		/// </summary>
		/// <param name="g"></param>
		/// <param name="clipRect"></param>
		public void Draw(Graphics g, Rectangle clipRect)
		{
			// Both values are read once here, because each Results call builds a fresh filtered
			// array.
			RelativePointResult[] results = Results;
			RelativePointResult selectedResult = SelectedResult;
			if (!Enabled || results.Length == 0)
			{
				return;
			}

			relativePointDrawer.SetDrawing(RelativePointDrawingSetting);
			foreach (RelativePointResult result in results)
			{
				if (result != selectedResult)
				{
					DrawResult(g, result, clipRect);
				}
			}
			if (selectedResult != null)
			{
				relativePointDrawer.SetDrawing(SelectedRelativePointDrawingSetting);
				DrawResult(g, selectedResult, clipRect);
			}
		}
		private void DrawResult(Graphics g, RelativePointResult relativePoint, Rectangle clipRect)
		{
			if (HeightMeasurementPosVisible)
			{
				// A single drawer instance is reused, pointed at each result in turn before it
				// draws.
				relativePointDrawer.Result = relativePoint;
				relativePointDrawer.Draw(g, clipRect);
			}
		}
		#endregion
	}
}
