/*
 * Forwards existence checks, deletion and read-only opening straight to System.IO.File, adding no
 * checks of its own.
 */
using System.IO;

namespace TalraLio.Common.Devices.Accessors
{
    public class FileAccessor : IFileAccessor
    {
        public bool Exists(string path)
        {
            return File.Exists(path);
        }

        public void Delete(string path)
        {
            File.Delete(path);
        }

        public Stream OpenRead(string path)
        {
            // The caller must dispose the returned stream to release the file.
            return File.OpenRead(path);
        }
    }
}
