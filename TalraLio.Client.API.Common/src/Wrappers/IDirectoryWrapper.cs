/*
 * Directory operations behind one interface: parent lookup, creation, existence checks, file
 * search, and getting or setting the process's current directory.
 */
using System.IO;

namespace TalraLio.Client.API.Common.Wrappers
{
    public interface IDirectoryWrapper
    {
        DirectoryInfo GetParent(string path);

        DirectoryInfo CreateDirectory(string path);

        bool Exists(string path);

        string[] GetFiles(string path, string searchPattern, SearchOption searchOption);

        string GetCurrentDirectory();

        void SetCurrentDirectory(string path);
    }
}
