/*
 * Saves callers from writing typeof(T); a null logger throws ArgumentNullException at once instead
 * of failing inside the call.
 */
using System;

namespace TalraLio.Client.API.Logging.Extensions
{
    /// <summary>
    /// Generic form of <see cref="ILogger.ForContext(Type)"/>.
    /// </summary>
    public static class LoggerExtensions
    {
        public static ILogger ForContext<T>(this ILogger logger)
        {
            if (logger == null) throw new ArgumentNullException(nameof(logger));
            return logger.ForContext(typeof(T));
        }
    }
}
