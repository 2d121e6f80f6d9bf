/*
 * Abstracts path-based file timestamps, length and directory checks so callers can substitute file
 * system access.
 */
using System;

namespace TalraLio.Common.Devices.Accessors
{
    public interface IFileInfoWrapper
    {
        DateTime GetLastWriteTimeUtcForFilePath(string filePath);
        DateTime GetCreationTimeUtc(string filePath);
        long GetFileLength(string filePath);
        bool FilePathIsADirectory(string filePath);
    }
}
