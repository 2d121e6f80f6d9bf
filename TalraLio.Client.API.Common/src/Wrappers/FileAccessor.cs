/*
 * Forwards each IFileAccessor call directly to the static File, Directory or Path methods, or to
 * FileInfo. Nothing is kept between calls, and the framework's exceptions reach the caller
 * unchanged.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace TalraLio.Client.API.Common.Wrappers
{
    /// <summary>
    /// <see cref="File"/> and <see cref="Path"/> behind <see cref="IFileAccessor"/>.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FileAccessor : IFileAccessor
    {
        public bool Exists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Directory.CreateDirectory also creates missing parent folders.
        /// </summary>
        public void EnsureDirectoryExists(string directory)
        {
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        public string ReadAllText(string path)
        {
            return File.ReadAllText(path);
        }

        public byte[] ReadAllBytes(string path)
        {
            return File.ReadAllBytes(path);
        }

        public void WriteAllText(string path, string contents)
        {
            File.WriteAllText(path, contents);
        }

        /// <summary>
        /// This overload throws IOException when the destination exists. The next one replaces the
        /// destination when overwrite is true.
        /// </summary>
        public void Copy(string sourceFileName, string destFileName)
        {
            File.Copy(sourceFileName, destFileName);
        }

        public void Copy(string sourceFileName, string destFileName, bool overwrite)
        {
            File.Copy(sourceFileName, destFileName, overwrite);
        }

        /// <summary>
        /// File.Move throws when the destination file already exists.
        /// </summary>
        public void Move(string sourceFilePath, string destinationFilePath)
        {
            File.Move(sourceFilePath, destinationFilePath);
        }

        /// <summary>
        /// File.Delete does not throw when the file itself is absent.
        /// </summary>
        public void Delete(string path)
        {
            File.Delete(path);
        }

        public string GetTempPath()
        {
            return Path.GetTempPath();
        }

        /// <summary>
        /// Returns a random name only and creates no file; join it with GetTempPath to get a full
        /// path.
        /// </summary>
        public string GetRandomFileName()
        {
            return Path.GetRandomFileName();
        }

        public string GetFileName(string filePath)
        {
            return Path.GetFileName(filePath);
        }

        public Stream OpenRead(string path)
        {
            return File.OpenRead(path);
        }

        /// <summary>
        /// File.OpenWrite does not truncate an existing file, so writing shorter content leaves the
        /// old bytes after it.
        /// </summary>
        public Stream OpenWrite(string path)
        {
            return File.OpenWrite(path);
        }

        public Stream Open(string path, FileMode mode, FileAccess access, FileShare fileShare)
        {
            return File.Open(path, mode, access, fileShare);
        }

        /// <summary>
        /// Create and CreateFile both call File.Create, which truncates an existing file. They
        /// differ only in the type they return.
        /// </summary>
        public FileStream Create(string path)
        {
            return File.Create(path);
        }

        public Stream CreateFile(string path)
        {
            return File.Create(path);
        }

        public FileAttributes GetAttributes(string path)
        {
            return File.GetAttributes(path);
        }

        public void SetAttributes(string path, FileAttributes fileAttributes)
        {
            File.SetAttributes(path, fileAttributes);
        }

        /// <summary>
        /// FileInfo.Length throws FileNotFoundException when the file does not exist.
        /// </summary>
        public long FileSize(string path)
        {
            return new FileInfo(path).Length;
        }

        public string GetExtension(string path)
        {
            return Path.GetExtension(path);
        }
    }
}
