/*
 * Kind of external item; Undefined is 0, the default value.
 */
namespace TalraLio.NetCommon
{
    public enum ExternalType
    {
        Undefined = 0,
        Task = 1,
        Email = 2,
        SRTranscription = 3
    }
}
