/*
 * Wraps static System.IO file and path calls behind an instance interface so other implementations
 * can be swapped in. Delete swallows IOException, so a file held open elsewhere stays on disk
 * without an error, and CreateFile simply returns Create's FileStream as a Stream.
 */
using System.IO;

namespace TalraLio.Client.AddIns.Attachments.iManage.Api
{
    public class FileAccessor : IFileAccessor
    {
        #region IFileAccessor Members

        public bool Exists(string path)
        {
            return File.Exists(path);
        }

        public string GetTempPath()
        {
            return Path.GetTempPath();
        }

        public void Delete(string path)
        {
            try
            {
                File.Delete(path);
            }
            catch (IOException)
            {
                // The file is still in use elsewhere; leave it in place.
            }
        }

        public FileStream Create(string path)
        {
            return File.Create(path);
        }

        public Stream CreateFile(string path)
        {
            return Create(path);
        }

        #endregion
    }
}
