/*
 * Groups point-height result labels. A label's membership is decided by its Result, and the
 * selected result is always reported as unclipped.
 */
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.D3Measurement.PointHeightEx;

namespace MiraTo.M3DApp.PointHeightEx
{
	class PointHeightExResultTextGroup<T, ResultT> : MeasurementResultTextGroup<T , ResultT>,IPointHeightExResultTextGroup
		where T : IMeasurementResultText, new()
		where ResultT : D3Measurement.IMeasurementResult
	{
		public override bool SelectedResultUnclip
		{
			get
			{
				return true;
			}
		}

		public override bool IsMember(IMeasurementResultText text)
		{
			return IsMember(text.Result);
		}

	}
}
