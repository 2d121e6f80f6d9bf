/*
 * Declares directory creation as an interface, so the file-system call can be replaced.
 */
namespace TalraLio.Client.Logging.Wrappers
{
    internal interface IDirectoryWrapper
    {
        void CreateDirectory(string path);
    }
}
