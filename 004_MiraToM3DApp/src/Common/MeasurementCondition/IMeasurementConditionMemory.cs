/*
 * Takes a snapshot of the measurement condition and restores a given one with restore arguments.
 */
namespace MiraTo.M3DApp.Common.MeasurementCondition
{
	public interface IMeasurementConditionMemory
	{
		IMeasurementCondition GetMeasurementCondition();

		void RestoreMeasurementCondition(IMeasurementCondition condition,
			MeasurementConditionRestoreArgs args);
	}
}
