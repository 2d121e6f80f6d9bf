using TalraLio.Client.API.Properties;
using System;
using System.Threading.Tasks;

namespace TalraLio.Client.API
{
    public static class ExceptionHelper
    {
        /// <summary>
        /// Determines whether an error is a known issue caused by the .NET Framework.
        /// </summary>
        /// <param name="error">The error.</param>
        /// <param name="logger">The logger.</param>
        /// <returns>Bool indicating whether it is a known issue.</returns>
        public static bool IsKnownDotNetFrameworkIssue(Object error, ILoggerService logger)
        {
            bool isKnownIssue = false;

            Exception exception = error as Exception;

            // A non-Exception error becomes null and fails the type check first, so the later
            // checks never run on null. All three conditions must hold.
            if (exception is TaskCanceledException && exception.Source == "mscorlib" && exception.StackTrace.Contains("MS.Internal.WeakEventTable.OnShutDown()"))
            {
                // With a null logger the warning is skipped, but the error is still reported as a
                // known issue.
                logger?.Warn(exception, Resources.ErrorHandling_KnownIssueInNetFramework);
                isKnownIssue = true;
            }

            return isKnownIssue;
        }
    }
}
