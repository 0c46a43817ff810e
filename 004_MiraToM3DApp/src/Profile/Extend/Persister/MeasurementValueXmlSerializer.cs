/*
 * Writes a MeasurementValue as value and unit attributes and reads them back, giving
 * MeasurementValue.Empty when the value does not parse as a double.
 */
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.DataPersister;
using MiraTo.M3DApp.Common.FileIO;

namespace MiraTo.M3DApp.Profile.Extend.Persister {
    public static class MeasurementValueXmlSerializer {
        private const string AttrValue = "value";
        private const string AttrUnit = "unit";
        public static void Serialize(XmlSerializeElement element, MeasurementValue value) {
            element.SetAttribute(AttrValue, DataParser.ParseString(value.Value));
            element.SetAttribute(AttrUnit, value.Unit);
        }
        public static MeasurementValue Deserialize(XmlSerializeElement element) {
            double val;
            if (!double.TryParse(element.GetAttribute(AttrValue), out val))
                return MeasurementValue.Empty;
            // The unit is read only after the number has parsed.
            string unit = element.GetAttribute(AttrUnit);
            return new MeasurementValue(val, unit);
        }
    }
}
