/*
 * A condition writes itself to an IM3DDataSerializer and reads itself back, using a type map and
 * its TypeMappingName to resolve types.
 */
using MiraTo.M3DApp.Common.DataSerialization;


namespace MiraTo.M3DApp.Common.MeasurementCondition
{
	public interface IMeasurementCondition
	{
		string TypeMappingName { get; }

		void Serialize(IM3DDataSerializer serializer);

		void Deserialize(IM3DDataSerializer serializer, MeasurementConditionTypeMap typeMap);
	}
}
