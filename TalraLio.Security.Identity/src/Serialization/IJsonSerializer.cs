/*
 * Serialises a value of any type T to a string, for use within this assembly only.
 */
namespace TalraLio.Security.Identity.Serialization
{
    internal interface IJsonSerializer
    {
        string Serialize<T>(T value);
    }
}
