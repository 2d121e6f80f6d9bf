/*
 * Gives FileInfo-based access to a file's UTC write and creation times, its length and whether the
 * path is a directory. Each call builds a new FileInfo, so every result reflects the file system
 * at the time of the call.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace TalraLio.Common.Devices.Accessors
{
    [ExcludeFromCodeCoverage]
    public class FileInfoWrapper : IFileInfoWrapper
    {
        public DateTime GetLastWriteTimeUtcForFilePath(string filePath)
        {
            var fileInfo = new FileInfo(filePath);
            return fileInfo.LastWriteTimeUtc;
        }

        public long GetFileLength(string filePath)
        {
            var fileInfo = new FileInfo(filePath);
            return fileInfo.Length;
        }

        public DateTime GetCreationTimeUtc(string filePath)
        {
            var fileInfo = new FileInfo(filePath);
            return fileInfo.CreationTimeUtc;
        }

        public bool FilePathIsADirectory(string filePath)
        {
            var fileInfo = new FileInfo(filePath);
            // The mask isolates the Directory flag so that other flags don't affect the result.
            // For example, Directory|Hidden masked with Directory equals Directory, which gives
            // true.
            return (fileInfo.Attributes & FileAttributes.Directory) == FileAttributes.Directory;
        }
    }
}
