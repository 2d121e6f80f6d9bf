/*
 * Builds the application's logger once, at construction, from appSettings keys under "logging:".
 * The minimum level is set first, then an optional debug view, then the event log and file sinks.
 * If adding a sink fails, the failure is caught and a debug-view sink is added as a fallback; the
 * logger is still created, and the failure is logged through it. Any other failure except
 * ConfigurationErrorsException swaps in a NullLogger. A bad minimum level therefore escapes the
 * constructor, and CreateLogger later returns the cached instance.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Text;
using TalraLio.Client.Logging.Wrappers;
using Serilog.Events;

namespace TalraLio.Client.Logging
{
    public class LogConfiguration : ILogConfiguration
    {
        private const string ApplicationEventLog = "Application";
        private readonly ILogger _logger;
        private readonly IDirectoryWrapper _directoryWrapper;
        private readonly IAppSettingsProvider _configEditor;
        private bool _debugViewLoaded;
        private string _eventLogSource;

        public LogConfiguration() : this(new AppSettingsProvider(), new LogBuilder(), new EventLogWrapper(), new DirectoryWrapper())
        {
        }

        internal LogConfiguration(IAppSettingsProvider configEditor, ILogBuilder logBuilder, IEventLogWrapper eventLogWrapper, IDirectoryWrapper directoryWrapper)
        {
            _directoryWrapper = directoryWrapper;
            _configEditor = configEditor;

            try
            {
                _logger = CreateLogger(logBuilder, eventLogWrapper);
            }
            catch (Exception ex) when (ex is not ConfigurationErrorsException)
            {
                // We want to be resilient against failure in this stage
                // e.g folder and filepath not being able to be created because missing privileges, etc.
                // which, could result in, hub suddenly failing to start.
                // also again, hub has working behavior without logger, so it's ok-
                _logger = new NullLogger();
            }
        }

        private ILogger CreateLogger(ILogBuilder logBuilder, IEventLogWrapper eventLogWrapper)
        {
            // The level is read as text, with "Warning" as the default, and parsed ignoring case,
            // so "debug" or "ERROR" both work; anything unparsable throws.
            if (!Enum.TryParse(_configEditor.GetAppSetting("logging:minimumLevel", LogEventLevel.Warning.ToString()), true, out LogEventLevel minimumLevel))
            {
                throw new ConfigurationErrorsException("Failed to read the minimum log level app setting (logging:minimumLevel) from the configuration file, the value should be one of the following: <" + string.Join("|", Enum.GetNames(typeof(LogEventLevel))) + ">");
            }

            logBuilder.WithMinimumLogLevel(minimumLevel);

            // With a debugger attached, the debug view is on regardless of the setting.
            // _debugViewLoaded keeps the catch below from adding it twice.
            if (Debugger.IsAttached || _configEditor.GetAppSetting("logging:debugView.enabled", false))
            {
                _debugViewLoaded = true;
                logBuilder.WithDebugView();
            }
            Exception exception = null;
            try
            {
                // This is read before either sink, because the default log file name is derived
                // from it.
                _eventLogSource = _configEditor.GetAppSetting("logging:eventlog.source", "TalraLio Hub");

                if (_configEditor.GetAppSetting("logging:eventlog.enabled", false))
                {
                    ConfigureEventLogging(logBuilder, eventLogWrapper);
                }

                if (_configEditor.GetAppSetting("logging:file.enabled", true))
                {
                    ConfigureFileLogging(logBuilder);
                }
            }
            catch (Exception ex)
            {
                // ConfigurationErrorsException thrown by ConfigureEventLogging lands here too, so
                // an empty source degrades logging instead of stopping start-up.
                exception = ex;
                if (!_debugViewLoaded)
                {
                    logBuilder.WithDebugView();
                }
            }

            // Sinks added before the failure stay attached; for example, event logging survives a
            // file-path error.
            var rawLogger = logBuilder.Create();
            var logger = rawLogger.ForContext<LogConfiguration>();

            if (exception != null)
            {
                logger.Error(exception, "Failed to configure logging, the application will continue loading without full logging enabled.");
            }
            else
            {
                // This message is only visible when the minimum level is Debug or Verbose.
                logger.Debug("Logging configured, LogLevel: {LogLevel}, Source: {EventSource}", minimumLevel, _eventLogSource);
            }

            return rawLogger;
        }

        private void ConfigureEventLogging(ILogBuilder logBuilder, IEventLogWrapper eventLogWrapper)
        {
            if (string.IsNullOrEmpty(_eventLogSource))
            {
                throw new ConfigurationErrorsException($"Failed to read the event logging source app setting (logging:eventlog.source) from the configuration file, the value should be a valid event log source name.");
            }

            // The sink is added only when the wrapper returns true; otherwise event logging is
            // skipped without an error, and the default event id is 0.
            if (eventLogWrapper.CreateLogIfNecessary(ApplicationEventLog, _eventLogSource))
            {
                logBuilder.WithEventLogging(ApplicationEventLog, _eventLogSource, 0);
            }
        }

        private void ConfigureFileLogging(ILogBuilder logBuilder)
        {
            var useJsonFormat = _configEditor.GetAppSetting("logging:file.useJsonFormat", true);
            var filePath = ConfigureLogFilePath(_configEditor, _directoryWrapper);
            // The default of 25 gives 26,214,400 bytes. The product is int arithmetic, so the
            // setting must stay below 2048 to give a positive size.
            var fileSizelimit = _configEditor.GetAppSetting("logging:file.sizeLimitInMegaBytes", 25) * 1024 * 1024;
            var retainedFileCountLimit = _configEditor.GetAppSetting("logging:file.retainedFileCountLimit", 25);
            // Negative counts become 1, and zero passes through unchanged.
            retainedFileCountLimit = retainedFileCountLimit < 0 ? 1 : retainedFileCountLimit;

            var encrypt = _configEditor.GetAppSetting("logging:file.encrypt", true);
            var encryptionKey = _configEditor.GetAppSetting("LoggingEncryptionKey", string.Empty);
            const string DefaultEncryptionKey = "PFJTQUtleVZhbHVlPlw8TW9kdWx1cz41RmpDRHczMWw3cUg5U1VES0MwaDdqNENpb2xzSWNYTldTRGFUYW81cmpQNFpLNHdMa2pJamtsL21SUjlJS2lUYTdXWjZqZ1J4VmUxclNRZE9vWVZqWUxwbmlYTFZ2V3VEOXRTUUJkdmVRamhNaWNVb0NybjhDa1dSa1VhWm9UQ1pnVmZaVUFuem9lU3hWcDRrWW5sOHEvN0R6alVEUkFMcWdVUkdYZHRaL2s9PC9Nb2R1bHVzPjxFeHBvbmVudD5BUUFCPC9FeHBvbmVudD48L1JTQUtleVZhbHVlPg==";

            // An empty key setting falls back to the built-in value when encryption is on.
            if (encrypt && string.IsNullOrEmpty(encryptionKey))
            {
                encryptionKey = DefaultEncryptionKey;
            }

            if (encrypt)
            {
                // The setting holds Base64 of the key text, which is decoded to UTF-8 before it
                // reaches EncryptionTextFormatter. Invalid Base64 throws FormatException into
                // CreateLogger's catch. With encryption off, the raw value is passed through and
                // LogBuilder ignores it.
                encryptionKey = Encoding.UTF8.GetString(Convert.FromBase64String(encryptionKey));
            }

            logBuilder.WithFileLogging(filePath, fileSizelimit, retainedFileCountLimit, useJsonFormat, encrypt, encryptionKey);
        }

        private string ConfigureLogFilePath(IAppSettingsProvider configEditor, IDirectoryWrapper directoryWrapper)
        {
            var filePath = configEditor.GetAppSetting("logging:file.path", string.Empty);

            if (string.IsNullOrEmpty(filePath))
            {
                filePath = GetDefaultFilePath(configEditor);
            }

            // Expansion happens after the default is chosen, so a setting like %TEMP%\hub.log
            // resolves to the user's temp folder.
            filePath = Environment.ExpandEnvironmentVariables(filePath);

            // The directory is created before the sink is configured; if that fails, the exception
            // propagates into CreateLogger's catch.
            directoryWrapper.CreateDirectory(System.IO.Path.GetDirectoryName(filePath));
            return filePath;
        }

        /// <summary>
        /// With no CacheLocation, or "DEFAULT", files go to
        /// %LOCALAPPDATA%\TalraLio\Workflow\Hub\Logs\&lt;user&gt;\. Otherwise they go to
        /// &lt;CacheLocation&gt;\Logs\&lt;user&gt;\, with a relative CacheLocation taken under
        /// local app data. The file name is the event source with dashes for spaces, e.g. "TalraLio
        /// Hub" gives "TalraLio-Hub.log".
        /// </summary>
        private string GetDefaultFilePath(IAppSettingsProvider configEditor)
        {
            var fileName = _eventLogSource.Replace(' ', '-') + ".log";
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            var cachePath = configEditor.GetAppSetting("CacheLocation", string.Empty);

            if (string.IsNullOrEmpty(cachePath) || cachePath.Equals("DEFAULT", StringComparison.OrdinalIgnoreCase))
            {
                return System.IO.Path.Combine(GetDefaultLogFolder(), fileName);
            }

            if (!System.IO.Path.IsPathRooted(cachePath))
            {
                cachePath = System.IO.Path.Combine(appData, cachePath);
            }

            return System.IO.Path.Combine(cachePath, "Logs", SanitizePath(Environment.UserName), fileName);
        }

        private static string GetDefaultLogFolder()
        {
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                @"TalraLio\Workflow\Hub\Logs\" + SanitizePath(Environment.UserName));
        }

        /// <summary>
        /// Replaces each character that Path.GetInvalidPathChars lists with '_', so the user name
        /// can be used as a folder.
        /// </summary>
        private static string SanitizePath(string path)
        {
            return System.IO.Path.GetInvalidPathChars().Aggregate(path, (current, c) => current.Replace(c, '_'));
        }

        /// <summary>
        /// Returns the instance built in the constructor, so every call gives the same logger.
        /// </summary>
        public ILogger CreateLogger()
        {
            return _logger;
        }
    }
}
