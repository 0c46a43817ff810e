/*
 * Maps a measurement result to an int number.
 */
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Common
{
	public interface IMeasurementResultNumbering
	{
		int GetNumber(IMeasurementResult result);
	}
}
