/*
 * Groups file reads and writes, copies, moves, deletes, attributes and sizes, along with path
 * helpers such as the temp path, a random file name, the file name and the extension, behind one
 * interface.
 */
using System.IO;

namespace TalraLio.Client.API.Common.Wrappers
{
    public interface IFileAccessor
    {
        bool Exists(string path);
        void EnsureDirectoryExists(string directory);
        string ReadAllText(string path);
        byte[] ReadAllBytes(string path);
        void WriteAllText(string path, string contents);
        void Copy(string sourceFileName, string destFileName);
        /// <summary>
        /// The overwrite flag decides whether an existing destination file is replaced.
        /// </summary>
        void Copy(string sourceFileName, string destFileName, bool overwrite);
        void Move(string sourceFilePath, string destinationFilePath);
        void Delete(string path);
        string GetTempPath();
        string GetRandomFileName();
        string GetFileName(string filePath);
        Stream OpenRead(string path);
        Stream OpenWrite(string path);

        /// <summary>
        /// Opens a file with an explicit mode, access and sharing, for cases that OpenRead and
        /// OpenWrite don't cover.
        /// </summary>
        Stream Open(string path, FileMode mode, FileAccess access, FileShare fileShare);

        FileStream Create(string path);
        Stream CreateFile(string path);
        FileAttributes GetAttributes(string path);
        void SetAttributes(string path, FileAttributes fileAttributes);
        long FileSize(string path);
        string GetExtension(string path);
    }
}
