/*
 * Contract for turning a value into a string and back again.
 */
namespace TalraLio.Client.AddIns.Attachments.iManage.Common.Serialization
{
    public interface ISerializer
    {
        string Serialize<T>(T value);
        T Deserialize<T>(string content);
    }
}
