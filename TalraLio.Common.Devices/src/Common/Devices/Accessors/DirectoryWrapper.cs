/*
 * Forwards each call unchanged to System.IO.Directory, giving IDirectoryWrapper's two members
 * their real file-system behaviour.
 */
using System.IO;

namespace TalraLio.Common.Devices.Accessors
{
    public class DirectoryWrapper : IDirectoryWrapper
    {
        public bool Exists(string path)
        {
            return Directory.Exists(path);
        }

        public DirectoryInfo GetParent(string path)
        {
            return Directory.GetParent(path);
        }
    }
}
