/*
 * Turns on .NET multicore JIT profile optimization, keeping Startup.Profile in a folder named
 * after the current process under the common application data folder.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    [ExcludeFromCodeCoverage]
    public static class MultiCoreJitHelper
    {
        public static void MultiCoreJitApplication()
        {
            // Any failure is swallowed, so startup goes on without profile optimization.
            try
            {
                var processName = Process.GetCurrentProcess().ProcessName;
                var commonAppDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                var folderPath = $"{commonAppDataFolderPath}\\Talralio\\{processName}\\";

                Directory.CreateDirectory(folderPath); // Does not create if it already exists
                // The path ends in a backslash, so GetDirectoryName returns the folder itself
                // without the trailing separator.
                ProfileOptimization.SetProfileRoot(Path.GetDirectoryName(folderPath));
                ProfileOptimization.StartProfile("Startup.Profile");
            }
            catch
            {
                // Do nothing
            }
        }
    }
}
