/*
 * Forwards directory creation to System.IO.Directory behind IDirectoryWrapper, so another
 * implementation can replace it.
 */
namespace TalraLio.Client.Logging.Wrappers
{
    using System.Diagnostics.CodeAnalysis;
    using System.IO;

    [ExcludeFromCodeCoverage]
    internal class DirectoryWrapper : IDirectoryWrapper
    {
        public void CreateDirectory(string path)
        {
            // Directory.CreateDirectory also succeeds when the directory already exists, so repeat
            // calls are harmless.
            Directory.CreateDirectory(path);
        }
    }
}
