/*
 * Maps each measurement condition's TypeMappingName to its Type; the map is filled by scanning
 * assemblies.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace MiraTo.M3DApp.Common.MeasurementCondition
{
    public class MeasurementConditionTypeMap
    {
        Dictionary<string, Type> map = new Dictionary<string,Type>();

        public MeasurementConditionTypeMap()
        {
        }

        public Type GetType(string typeMappingName)
        {
            // An unknown name throws KeyNotFoundException.
            return map[typeMappingName];
        }

        public void LoadAssembly(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes())
            {
                if (type.GetInterface(typeof(IMeasurementCondition).FullName) != null)
                {
                    // Each matching type is created through its parameterless constructor just to
                    // read its name; a name already in the map makes Add throw.
                    IMeasurementCondition condition = (IMeasurementCondition)Activator.CreateInstance(type);
                    map.Add(condition.TypeMappingName, type);
                }
            }
        }
    }
}
