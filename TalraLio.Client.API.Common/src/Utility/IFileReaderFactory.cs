/*
 * Opens a file reader for the given path.
 */
namespace TalraLio.Client.API.Common.Utility
{
    public interface IFileReaderFactory
    {
        IFileReader Create(string path);
    }
}
