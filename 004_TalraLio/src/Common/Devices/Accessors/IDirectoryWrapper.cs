namespace TalraLio.Common.Devices.Accessors
{
    /// <summary>Directory checks the device drivers go through (Olympus sync: is a device drive there).</summary>
    public interface IDirectoryWrapper
    {
        bool Exists(string path);
    }
}
