/*
 * Declares a fluent builder: each With method returns an ILogBuilder so calls can chain, and
 * Create ends the chain by producing an ILogger.
 */
namespace TalraLio.Client.Logging
{
    using Serilog.Events;

    internal interface ILogBuilder
    {
        ILogBuilder WithMinimumLogLevel(LogEventLevel minimumLevel);

        ILogBuilder WithEventLogging(string logName, string logSource, ushort defaultEventId);

        /// <summary>
        /// Optional parameter defaults are compiled into each call site, so changing them needs
        /// callers rebuilt.
        /// </summary>
        ILogBuilder WithFileLogging(string path, int fileSizeLimitInBytes, int retainedFileCount,
                                    bool jsonFormat = false, bool encrypt = false, string encryptionKey = null);

        ILogBuilder WithDebugView();

        ILogger Create();
    }
}
