/*
 * Instance wrappers that expose FileInfo queries and the FileUtilities file name cleanup through
 * interfaces. Each call works directly on the path or name it is given.
 */
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace TalraLio.Client.Common.Infrastructure.Wrappers
{
    public class FileInfoWrapper : IFileInfoWrapper
    {
        public long GetFileLength(string filePath)
        {
            // FileInfo.Length throws FileNotFoundException when the path is missing or is a
            // directory.
            var file = new FileInfo(filePath);
            return file.Length;
        }

        public bool FilePathIsADirectory(string filePath)
        {
            var file = new FileInfo(filePath);
            // Tests the Directory bit of the attributes, so a directory path yields true.
            return (file.Attributes & FileAttributes.Directory) == FileAttributes.Directory;
        }
    }

    [ExcludeFromCodeCoverage]
    public class FileUtilitiesWrapper : IFileUtilitiesWrapper
    {
        public string ReplaceIllegalFileNameCharacters(string fileName)
        {
            return FileUtilities.ReplaceIllegalFileNameCharacters(fileName);
        }
    }
}
