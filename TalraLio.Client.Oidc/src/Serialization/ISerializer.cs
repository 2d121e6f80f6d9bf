/*
 * Generic contract for turning values into strings and back.
 */
namespace TalraLio.Client.Oidc.Serialization
{
    public interface ISerializer
    {
        string Serialize<T>(T value);
        T Deserialize<T>(string content);
    }
}
