/*
 * Unknown is 0, so an unset SyncProgressType reads as Unknown.
 */
namespace TalraLio.Client.Module.Devices.Model
{
    public enum SyncProgressType
    {
        Unknown = 0,
        Downloading = 1,
        Converting = 2,
    }
}
