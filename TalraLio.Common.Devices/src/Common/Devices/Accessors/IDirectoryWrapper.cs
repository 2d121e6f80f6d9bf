namespace TalraLio.Common.Devices.Accessors
{
    /// <summary>Directory checks the device drivers go through (Olympus sync: is a device drive there).</summary>
    public interface IDirectoryWrapper
    {
        bool Exists(string path);

        // 017 DictationRecoveryHelper finds the dictation folder that holds the temp copies.
        System.IO.DirectoryInfo GetParent(string path);
    }
}
