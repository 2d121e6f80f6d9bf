namespace TalraLio.Client.Common.Infrastructure.Wrappers
{
    /// <summary>
    /// Provides a wrapper around System.IO.File.
    /// </summary>
    public interface IFileInfoWrapper
    {
        /// <summary>
        /// Used to check a path before opening a file, because a directory path has no file length.
        /// </summary>
        long GetFileLength(string filePath);
        bool FilePathIsADirectory(string filePath);
    }
}
