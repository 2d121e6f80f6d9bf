/*
 * JSON serializer adding a non-generic Serialize for untyped objects.
 */
namespace TalraLio.Client.API.Serialization
{
    public interface IJsonSerializer : ISerializer
    {
        string Serialize(object obj);
    }
}
