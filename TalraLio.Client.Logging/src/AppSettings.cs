/*
 * Holds the setting key strings used to look up logging and cache options; as const fields their
 * values are copied into each caller in this assembly when it is compiled.
 */
namespace TalraLio.Client.Logging
{
    internal static class AppSettings
    {
        /// <summary>
        /// Keys starting with "logging:" group the logging options; the cache location and
        /// encryption key names use no prefix.
        /// </summary>
        internal const string MinimumLogLevelSettingKeyName = "logging:minimumLevel";
        internal const string EventLoggingEnabledKeyName = "logging:eventlog.enabled";
        internal const string EventLoggingSourceKeyName = "logging:eventlog.source";
        internal const string DebugLoggingEnabledKeyName = "logging:debugView.enabled";
        internal const string FileLoggingEnabledKeyName = "logging:file.enabled";
        internal const string FileLoggingPathKeyName = "logging:file.path";
        /// <summary>
        /// This key is named for a limit in megabytes, while ILogBuilder.WithFileLogging takes a
        /// parameter named in bytes.
        /// </summary>
        internal const string FileLoggingSizeLimitInMbsKeyName = "logging:file.sizeLimitInMegaBytes";
        internal const string FileLoggingRetainedFilesKeyName = "logging:file.retainedFileCountLimit";
        internal const string FileLoggingUseJsonFormatKeyName = "logging:file.useJsonFormat";
        internal const string FileLoggingEncryptKeyName = "logging:file.encrypt";
        internal const string CacheLocationKeyName = "CacheLocation";
        internal const string FileLoggingEncryptionKeyKeyName = "LoggingEncryptionKey";
    }
}
