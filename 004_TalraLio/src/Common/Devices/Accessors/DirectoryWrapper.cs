using System.IO;

namespace TalraLio.Common.Devices.Accessors
{
    public class DirectoryWrapper : IDirectoryWrapper
    {
        public bool Exists(string path)
        {
            return Directory.Exists(path);
        }
    }
}
