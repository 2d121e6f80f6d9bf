/*
 * Forwards each call directly to System.IO.File. This gives LogFileListener real file-system
 * behaviour through IFileAccessor, while tests can pass a substitute for existence checks,
 * deletes, probe creates and opens.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace TalraLio.Diagnostics.Wrappers
{
    [ExcludeFromCodeCoverage]
    internal class FileAccessor : IFileAccessor
    {
        public bool Exists(string path)
        {
            return File.Exists(path);
        }

        public void Delete(string path)
        {
            File.Delete(path);
        }

        public Stream Open(string path, FileMode mode, FileAccess access, FileShare fileShare)
        {
            return File.Open(path, mode, access, fileShare);
        }

        public FileStream Create(string path)
        {
            return File.Create(path);
        }

        public void SetCreationTimeUtc(string path, DateTime creationTimeUtc)
        {
            File.SetCreationTimeUtc(path, creationTimeUtc);
        }
    }
}
