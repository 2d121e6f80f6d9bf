/*
 * Produces the HTML for a task's transcript. It finds the task's transcription file, makes sure
 * the file is available locally, reads its unencrypted text and converts that text to HTML. It
 * returns null when there is no file or the text is blank.
 */
using System;
using System.Threading.Tasks;
using TalraLio.Module.Tasks.Converters;
using TalraLio.Module.Tasks.Providers;

namespace TalraLio.Module.Tasks.Helpers.DocumentGenerator
{
    internal class DocumentTranscriptBuilder : IDocumentTranscriptBuilder
    {
        private readonly ITranscriptionProvider _transcriptionProvider;
        private readonly ITranscriptionDocumentConverter _transcriptionDocumentConverter;

        public DocumentTranscriptBuilder(ITranscriptionProvider transcriptionProvider, ITranscriptionDocumentConverter transcriptionDocumentConverter)
        {
            _transcriptionProvider = transcriptionProvider ?? throw new ArgumentNullException("transcriptionProvider");
            _transcriptionDocumentConverter = transcriptionDocumentConverter ?? throw new ArgumentNullException("transcriptionDocumentConverter");
        }

        public async Task<string> GetTranscriptHtml(Models.Task task)
        {
            var transcriptionFile = _transcriptionProvider.GetTranscriptionFile(task);
            if (transcriptionFile == null)
            {
                return null;
            }

            // Must complete before the text is read, because GetUnencryptedText works on the
            // downloaded file.
            await _transcriptionProvider.EnsureFileIsDownloaded(transcriptionFile);
            var transcriptText = _transcriptionProvider.GetUnencryptedText(transcriptionFile);

            return string.IsNullOrWhiteSpace(transcriptText)
                ? null
                : _transcriptionDocumentConverter.ConvertToHtml(transcriptText);
        }
    }
}
