/*
 * Writes a measurement condition to an XML file and reads it back. Save stores the condition's
 * TypeMappingName next to its serialized content under an M3D root. Load uses that name with a
 * MeasurementConditionTypeMap to pick the concrete type, creates it through its parameterless
 * constructor and lets it deserialize itself. The type map must already hold the stored name.
 */
using System;
using System.Xml;
using MiraTo.M3DApp.Common.DataSerialization;

namespace MiraTo.M3DApp.Common.MeasurementCondition
{
    public class MeasurementConditionPersister
    {
        const string RootElement = "M3D";
        const string ConditionNameElement = "MeasurementConditionType";
        const string ConditionElement = "MeasurementCondition";

        public void Save(string filePath, IMeasurementCondition condition)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlProcessingInstruction version = xmlDoc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
            xmlDoc.AppendChild(version);

            XmlNode root = xmlDoc.CreateElement(RootElement);
            xmlDoc.AppendChild(root);

            XmlNode conditionNameElement = xmlDoc.CreateElement(ConditionNameElement);
            root.AppendChild(conditionNameElement);
            // This mapping name is what Load later resolves back to a Type.
            conditionNameElement.InnerText = condition.TypeMappingName;

            XmlNode conditionRoot = xmlDoc.CreateElement(ConditionElement);
            root.AppendChild(conditionRoot);

            M3DDataXmlSerializer serializer = new M3DDataXmlSerializer(conditionRoot);
            condition.Serialize(serializer);

            xmlDoc.Save(filePath);
        }


        public IMeasurementCondition Load(string filePath, MeasurementConditionTypeMap typeMap)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no XmlResolver set, external resources referenced by the file are not
                // fetched.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(filePath);
                XmlNode root = xmlDoc.DocumentElement;

                XmlNode conditionNameElement = root.SelectSingleNode(ConditionNameElement);
                IMeasurementCondition condition = (IMeasurementCondition)Activator.CreateInstance(typeMap.GetType(conditionNameElement.InnerText));

                XmlNode conditionRootElement = root.SelectSingleNode(ConditionElement);
                M3DDataXmlSerializer serializer = new M3DDataXmlSerializer(conditionRootElement);
                condition.Deserialize(serializer, typeMap);

                return condition;
            }
            catch
            {
                // Any failure, such as a missing file, an absent element or an unknown mapping
                // name, gives null instead of an exception. Save, by contrast, lets its exceptions
                // propagate.
                return null;
            }
        }
    }
}
