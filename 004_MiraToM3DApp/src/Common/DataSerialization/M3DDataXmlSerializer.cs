/*
 * Adapts an XmlNode to IM3DDataSerializer. Each named value becomes a child element holding the
 * text, and each child serializer wraps a nested element, so the data forms a tree of elements
 * under the starting node.
 */
using System.Xml;

namespace MiraTo.M3DApp.Common.DataSerialization
{
    public class M3DDataXmlSerializer : IM3DDataSerializer
    {
        XmlNode xml;

        public M3DDataXmlSerializer(XmlNode xmlNode)
        {
            this.xml = xmlNode;
        }

        public void Serialize(string name, string value)
        {
            XmlNode node = xml.OwnerDocument.CreateElement(name);
            node.InnerText = value;
            xml.AppendChild(node);
        }

        public string Deserialize(string name)
        {
            // SelectSingleNode treats name as an XPath relative to this node and takes the first
            // match; a missing element gives null instead of an exception.
            XmlNode node = xml.SelectSingleNode(name);
            if (node != null)
                return node.InnerText;
            return null;
        }

        public IM3DDataSerializer SerializeChild(string name)
        {
            XmlNode node = xml.OwnerDocument.CreateElement(name);
            xml.AppendChild(node);
            return new M3DDataXmlSerializer(node);
        }

        public IM3DDataSerializer DeserializeChild(string name)
        {
            XmlNode node = xml.SelectSingleNode(name);
            if (node != null)
            {
                return new M3DDataXmlSerializer(node);
            }
            return null;
        }
    }
}
