/*
 * Starts a process for the given file or command and returns without waiting for it.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Module.Tasks.Helpers
{
    [ExcludeFromCodeCoverage]
    internal class SystemProcessHelper
        : ISystemProcessHelper
    {
        public void Start(string fileOrCommand)
        {
            Process.Start(fileOrCommand);
        }
    }
}
