/*
 * Decides how a recording is written out. The factory holds the dependencies that each exporter
 * needs, and Create returns a new exporter for every export path: either a WavExporter built from
 * the conversion worker, event aggregator, error dispatcher and logger, or a SELMERIAExporter that
 * needs only the file accessor.
 */
using System;
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Recorder.Helpers.Exporters
{
    /// <summary>
    /// Picks an exporter from the export path's extension.
    /// </summary>
    public class AudioExporterFactory : IAudioExporterFactory
    {
        /// <summary>
        /// The constant includes the leading dot, so a match needs GetExtension to return the dot
        /// as well.
        /// </summary>
        private const string WavFileExtension = ".wav";

        private readonly ILoggerService _loggerService;
        private readonly IFileAccessor _fileAccessor;
        private readonly IAudioConversionWorker _audioConversionWorker;
        private readonly IEventAggregator _eventAggregator;
        private readonly IErrorDispatcher _errorDispatcher;

        public AudioExporterFactory(
          ISession session,
          IFileAccessor fileAccessor,
          IAudioConversionWorker audioConversionWorker,
          IEventAggregator eventAggregator,
          IErrorDispatcher errorDispatcher)
        {
            // The logger comes from the session at construction rather than being injected, and is
            // then handed to every WavExporter this factory creates.
            _loggerService = session.GetService<ILoggerService>();
            _fileAccessor = fileAccessor;
            _audioConversionWorker = audioConversionWorker;
            _eventAggregator = eventAggregator;
            _errorDispatcher = errorDispatcher;
        }

        public IAudioExporter Create(string exportPath)
        {
            // The comparison ignores case, so ".wav" in any casing gets WAV conversion; any
            // other extension gets a plain copy.
            return string.Equals(_fileAccessor.GetExtension(exportPath), WavFileExtension, StringComparison.OrdinalIgnoreCase)
              ? new WavExporter(_audioConversionWorker, _eventAggregator, _errorDispatcher, _loggerService)
              : new SELMERIAExporter(_fileAccessor);
        }
    }
}
