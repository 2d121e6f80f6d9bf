/*
 * Creates a new conversion manager on each call. Every manager shares one adapter that forwards
 * its information, warning and error messages to the client's logger service.
 */
using TalraLio.Audio.Conversion.Common;
using TalraLio.Audio.FileConverter;
using TalraLio.Client.API;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    /// <summary>
    /// A new ConversionManager per call, reporting through the client's logger.
    /// </summary>
    internal class ConversionManagerProvider : IConversionManagerProvider
    {
        private readonly IAudioEventLogger _eventLogger;

        public ConversionManagerProvider(ILoggerService loggerService)
        {
            // The adapter is built once here and reused by every manager this provider creates.
            _eventLogger = new LoggerServiceAudioEventLogger(loggerService);
        }

        public IConversionManager CreateConversionManger()
        {
            return new ConversionManager(_eventLogger);
        }

        private class LoggerServiceAudioEventLogger : IAudioEventLogger
        {
            private readonly ILoggerService _loggerService;

            public LoggerServiceAudioEventLogger(ILoggerService loggerService)
            {
                _loggerService = loggerService;
            }

            /// <summary>
            /// With a null logger service, each log call does nothing instead of throwing.
            /// </summary>
            public void LogInformation(string message) => _loggerService?.Info(message);

            public void LogWarning(string message) => _loggerService?.Warn(message);

            public void LogError(string message) => _loggerService?.Error(message);
        }
    }
}
