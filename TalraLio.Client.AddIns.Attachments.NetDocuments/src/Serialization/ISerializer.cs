/*
 * Serialization abstraction with a generic round trip, plus a non-generic object overload for
 * JSON.
 */
namespace TalraLio.Client.AddIns.Attachments.NetDocuments.Serialization
{
    public interface ISerializer
    {
        string Serialize<T>(T value);

        T Deserialize<T>(string content);
    }

    public interface IJsonSerializer : ISerializer
    {
        string Serialize(object obj);
    }
}
