/*
 * Declares starting a process from one file path or command string.
 */
namespace TalraLio.Module.Tasks.Helpers
{
    internal interface ISystemProcessHelper
    {
        void Start(string fileOrCommand);
    }
}
