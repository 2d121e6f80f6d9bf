using System.IO;

namespace TalraLio.Common.Devices.Accessors
{
    /// <summary>File access the device drivers go through (Olympus sync: temporary and device files).</summary>
    public interface IFileAccessor
    {
        bool Exists(string path);

        void Delete(string path);

        Stream OpenRead(string path);
    }
}
