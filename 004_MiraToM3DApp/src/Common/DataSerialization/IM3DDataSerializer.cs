/*
 * Stores strings by name in a tree; SerializeChild and DeserializeChild return a nested serializer
 * for a named child.
 */
namespace MiraTo.M3DApp.Common.DataSerialization
{
    public interface IM3DDataSerializer
    {
        void Serialize(string name, string value);
        string Deserialize(string name);

        IM3DDataSerializer SerializeChild(string name);
        IM3DDataSerializer DeserializeChild(string name);
    }
}
