/*
 * Accumulates a Serilog configuration fluently. The constructor adds log-context, machine,
 * process, thread and assembly-version enrichers plus a fixed SourceId. Each With method adds a
 * minimum level or a sink to the same LoggerConfiguration and returns the builder. Create must
 * come last: it builds the Serilog logger, installs it as Serilog.Log.Logger, and wraps it in a
 * Logger that also becomes Logger.Log.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using TalraLio.NetCommon;
using Serilog;
using Serilog.Events;
using Serilog.Formatting;
using Serilog.Formatting.Compact;
using Serilog.Formatting.Display;
using Serilog.Formatting.Json;

namespace TalraLio.Client.Logging
{
    [ExcludeFromCodeCoverage]
    internal class LogBuilder : ILogBuilder
    {
        /// <summary>
        /// This text layout is shared by the debug, event log and plain file sinks. It shows a time
        /// like 14:03:07, a three-letter upper-case level such as WRN and the source context, then
        /// the message, exception and properties on separate lines.
        /// </summary>
        private const string EventLogTemplate = "{Timestamp:HH:mm:ss} [{Level:u3}] [{SourceContext}] - {Message:lj}{NewLine}{Exception}{NewLine}\t{Properties}{NewLine}";

        private readonly LoggerConfiguration _config;
        private string _legacyEventSource;
        /// <summary>
        /// Stays 0 unless WithEventLogging runs; Logger uses it for calls that pass no event id.
        /// </summary>
        private ushort _defaultEventId;

        public LogBuilder()
        {
            _config = new LoggerConfiguration()
                .Enrich.FromLogContext()
                .Enrich.WithMachineName()
                .Enrich.WithProcessId()
                .Enrich.WithThreadId();

            // Each version property is added only when its value is non-empty.
            var buildNumberAttribute = Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyBuildNumberTypeAttribute>()?.BuildNumber;
            if (!string.IsNullOrEmpty(buildNumberAttribute))
            {
                _config.Enrich.WithProperty("AssemblyBuildVersion", buildNumberAttribute);
            }

            var informationalVersion = Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
            if (!string.IsNullOrEmpty(informationalVersion))
            {
                _config.Enrich.WithProperty("AssemblyInformationalVersion", informationalVersion);
            }

            var version = Assembly.GetExecutingAssembly().GetName().Version?.ToString();
            if (!string.IsNullOrEmpty(version))
            {
                _config.Enrich.WithProperty("AssemblyVersion", version);
            }

            _config.Enrich.WithProperty("SourceId", "TalraLio-Hub");
        }

        public ILogBuilder WithMinimumLogLevel(LogEventLevel minimumLevel)
        {
            _config.MinimumLevel.Is(minimumLevel);
            return this;
        }

        public ILogBuilder WithDebugView()
        {
            _config.WriteTo.Debug(
                new MessageTemplateTextFormatter(EventLogTemplate));
            return this;
        }

        public ILogBuilder WithEventLogging(string logName, string logSource, ushort defaultEventId)
        {
            _legacyEventSource = logSource;

            // The event log sink gets the shared template and CustomEventIdProvider, so events
            // carrying an id property override defaultEventId.
            _config.WriteTo.EventLog(logSource, logName, outputTemplate: EventLogTemplate, eventIdProvider: new CustomEventIdProvider(defaultEventId));
            _config.Enrich.WithProperty("BhEventSource", _legacyEventSource);
            _defaultEventId = defaultEventId;
            return this;
        }

        public ILogBuilder WithFileLogging(string path, int fileSizeLimitInBytes, int retainedFileCount, bool jsonFormat = false,
            bool encrypt = false, string encryptionKey = null)
        {
            ITextFormatter formatter = new MessageTemplateTextFormatter(EventLogTemplate);
            if (jsonFormat)
            {
                // JSON replaces the text layout, and encryption then wraps whichever of the two
                // was chosen.
                formatter = new CompactJsonFormatter();
            }

            if (encrypt)
            {
                formatter = new EncryptionTextFormatter(formatter, encryptionKey);
            }

            // The file sink sits behind an asynchronous wrapper that buffers up to 10,000 events.
            // shared: true lets several processes write one file, and files roll at the size
            // limit, keeping retainedFileCount of them.
            _config.WriteTo.Async(x =>
                x.File(formatter, path, fileSizeLimitBytes: fileSizeLimitInBytes, shared: true, rollOnFileSizeLimit: true, retainedFileCountLimit: retainedFileCount), 10_000);
            return this;
        }

        public ILogger Create()
        {
            // Serilog allows CreateLogger only once per configuration, so a builder can create a
            // single logger.
            var underlying = _config.CreateLogger();
            Serilog.Log.Logger = underlying; // This needs to be set here, so the initialization logging is captured.
            var logger = new Logger(underlying, _legacyEventSource, _defaultEventId);
            Logger.Log = logger;
            return logger;
        }
    }
}
