/*
 * Generic string serialization: Serialize a value to text, Deserialize text to T.
 */
namespace TalraLio.Client.API.Serialization
{
    public interface ISerializer
    {
        string Serialize<T>(T value);
        T Deserialize<T>(string content);
    }
}
