/*
 * Adds a non-generic Serialize for values typed only as object.
 */
namespace TalraLio.Client.Oidc.Serialization
{
    public interface IJsonSerializer : ISerializer
    {
        string Serialize(object obj);
    }
}
