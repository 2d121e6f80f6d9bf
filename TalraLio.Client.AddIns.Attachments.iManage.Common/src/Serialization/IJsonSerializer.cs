/*
 * Adds a non-generic Serialize overload for objects whose type is only known at run time.
 */
namespace TalraLio.Client.AddIns.Attachments.iManage.Common.Serialization
{
    public interface IJsonSerializer : ISerializer
    {
        string Serialize(object obj);
    }
}
