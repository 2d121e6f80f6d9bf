/*
 * Priority is 1, so the default value 0 matches no member.
 */
namespace TalraLio.Client.Module.Devices.Model
{
    public enum SyncDictationProperties
    {
        Priority = 1
    }
}
