namespace TalraLio.Client.Module.Devices.Helpers
{
    /// <summary>
    /// The device sync manager the module resolves once and keeps alive: it works through the
    /// events it subscribes to in its constructor, so callers use no members of it.
    /// </summary>
    public interface IDeviceSyncManager
    {
    }
}
