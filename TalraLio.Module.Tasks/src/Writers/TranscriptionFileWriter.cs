/*
 * Overwrites a task's existing transcription file with HTML content converted to RTF. The file is
 * located through the transcription provider, and an ApiException is thrown when no file path is
 * known. Otherwise the file is opened for writing through the session's file service, using the
 * security service's site data, and the RTF bytes are written to it.
 */
using TalraLio.Client.API;
using TalraLio.Core;
using TalraLio.Module.Tasks.Converters;
using TalraLio.Module.Tasks.Models;
using TalraLio.Module.Tasks.Providers;
using TalraLio.Client.API.Services.Interfaces;
using System;
using System.Text;

namespace TalraLio.Module.Tasks.Writers
{
    internal sealed class TranscriptionFileWriter : ITranscriptionFileWriter
    {
        private readonly ITranscriptionProvider _transcriptionProvider;
        private readonly ITranscriptionDocumentConverter _transcriptionDocumentConverter;
        private readonly ISession _session;
        private readonly ISecurityService _securityService;

        /// <summary>
        /// Initializes a new instance of the <see cref="TranscriptionFileWriter"/> class.
        /// </summary>
        public TranscriptionFileWriter(
            ISession session,
            ITranscriptionProvider transcriptionProvider,
            ITranscriptionDocumentConverter transcriptionDocumentConverter)
        {
            _transcriptionProvider = transcriptionProvider ?? throw new ArgumentNullException(nameof(transcriptionProvider));
            _transcriptionDocumentConverter = transcriptionDocumentConverter ?? throw new ArgumentNullException(nameof(transcriptionDocumentConverter));
            _session = session ?? throw new ArgumentNullException(nameof(session));
            // The security service is resolved once here. The file service is fetched again from
            // the stored session on each save.
            _securityService = session.GetService<ISecurityService>();
        }

        /// <summary>
        /// Saves the task transcription.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <param name="transcriptionHtml">The transcription HTML.</param>
        public void Save(Task task, string transcriptionHtml)
        {
            var transcriptionFile = _transcriptionProvider.GetTranscriptionFile(task);

            // A missing file and a file without a path both raise the same error. In either case,
            // site data lookup, conversion and writing never start.
            if (transcriptionFile?.FilePath == null)
            {
                throw new ApiException(ErrorCode.BaseTranscriptionFileNotFound, $"Transcription file not found for task '{task.Id}'.");
            }

            var siteData = _securityService.GetSiteData();

            var transcriptionRtf = _transcriptionDocumentConverter.ConvertToRtf(transcriptionHtml);
            var fileService = _session.GetService<IFileService>();

            using (var attachmentWriter = fileService.OpenWrite(transcriptionFile.FilePath, siteData))
            {
                // Encoding.Default turns the RTF string into bytes using the platform default
                // encoding. The using block disposes the writer once all bytes are written.
                attachmentWriter.WriteAllBytes(Encoding.Default.GetBytes(transcriptionRtf));
            }
        }
    }
}
