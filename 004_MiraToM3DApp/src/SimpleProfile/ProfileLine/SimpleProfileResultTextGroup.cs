/*
 * Groups result texts that belong to simple profile results. A type counts as a member only if it
 * is exactly ISimpleProfileResult, but a result object counts if it implements that interface.
 */
using System;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile.Measurement;
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine
{
	internal class SimpleProfileResultTextGroup<T> : MeasurementResultTextGroup<T> where T : IMeasurementResultText, new()
	{
		public override bool IsMember(Type resultType)
		{
			if (resultType.Equals(typeof(ISimpleProfileResult)))
			{
				return true;
			}
			return false;
		}

		public override bool IsMember(IMeasurementResult result)
		{
			if (result is ISimpleProfileResult)
			{
				return true;
			}
			return false;
		}
	}
}
