/*
 * Opens a new FileReader for each path, and because the file is opened at once, a missing file
 * throws here.
 */
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.API.Common.Utility;

[ExcludeFromCodeCoverage]
public class FileReaderFactory : IFileReaderFactory
{
    public IFileReader Create(string path)
    {
        return new FileReader(path);
    }
}
