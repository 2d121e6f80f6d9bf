/*
 * Forwards each IDirectoryWrapper member unchanged to the static Directory method of the same
 * name.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace TalraLio.Client.API.Common.Wrappers
{
    /// <summary>
    /// <see cref="Directory"/> behind <see cref="IDirectoryWrapper"/>.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DirectoryWrapper : IDirectoryWrapper
    {
        /// <summary>
        /// Directory.GetParent returns null for a root path.
        /// </summary>
        public DirectoryInfo GetParent(string path)
        {
            return Directory.GetParent(path);
        }

        public DirectoryInfo CreateDirectory(string path)
        {
            // Creates any missing parent folders, and returns an existing folder without error.
            return Directory.CreateDirectory(path);
        }

        public bool Exists(string path)
        {
            return Directory.Exists(path);
        }

        public string[] GetFiles(string path, string searchPattern, SearchOption searchOption)
        {
            return Directory.GetFiles(path, searchPattern, searchOption);
        }

        public string GetCurrentDirectory()
        {
            return Directory.GetCurrentDirectory();
        }

        public void SetCurrentDirectory(string path)
        {
            // The current directory is process-wide, so this changes how every thread resolves
            // relative paths.
            Directory.SetCurrentDirectory(path);
        }
    }
}
