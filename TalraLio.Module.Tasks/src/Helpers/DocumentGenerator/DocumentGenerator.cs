/*
 * Validates a request, copies a Word template to a working document, fills it with task properties
 * and a transcript, and returns it as PDF bytes. The checks come first: template path present,
 * custom attributes loaded, template file exists, and a .dotx extension. Formatted attributes then
 * pass through the property builder, and the replacer writes the result into every template
 * section. The template is saved and disposed, and then the transcript HTML is written into the
 * file at its path. The working copy is deleted on both the success and failure paths.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Module.Tasks.Models;

namespace TalraLio.Module.Tasks.Helpers.DocumentGenerator
{
    /// <summary>
    /// Generates a PDF document from task and document template
    /// </summary>
    internal class DocumentGenerator : IDocumentGenerator
    {
        private readonly IDocumentPropertyReplacer _documentPropertyReplacer;
        private readonly IDocumentTemplateManager _documentTemplateManager;
        private readonly IDocumentPropertyFormatter _documentPropertyFormatter;
        private readonly IDocumentTranscriptBuilder _documentTranscriptBuilder;
        private readonly IDocumentPropertyBuilder _documentPropertyBuilder;
        private readonly IPdfExporter _pdfExporter;

        /// <summary>
        /// Compared against the lower-cased extension, so "report.DOTX" is accepted as well.
        /// </summary>
        private readonly string[] _acceptedTemplateExtensions = new[] { ".dotx" };

        public DocumentGenerator(
            IDocumentTemplateManager documentTemplateManager,
            IDocumentPropertyReplacer documentPropertyReplacer,
            IDocumentTranscriptBuilder documentTranscriptBuilder,
            IDocumentPropertyBuilder documentPropertyBuilder,
            IDocumentPropertyFormatter documentPropertyFormatter,
            IPdfExporter pdfExporter)
        {
            _documentTemplateManager = documentTemplateManager ?? throw new ArgumentNullException("documentTemplateManager");
            _documentPropertyReplacer = documentPropertyReplacer ?? throw new ArgumentNullException("documentPropertyReplacer");
            _documentTranscriptBuilder = documentTranscriptBuilder ?? throw new ArgumentNullException("documentTranscriptBuilder");
            _documentPropertyBuilder = documentPropertyBuilder ?? throw new ArgumentNullException("documentPropertyBuilder");
            _documentPropertyFormatter = documentPropertyFormatter ?? throw new ArgumentNullException("documentPropertyFormatter");
            _pdfExporter = pdfExporter ?? throw new ArgumentNullException("pdfExporter");
        }

        /// <summary>
        /// The template must be validated before anything is generated; each failed check throws an
        /// ApiException carrying a specific error code.
        /// </summary>
        public async Task<byte[]> Generate(DocumentInfo documentPreviewInfo)
        {
            if (string.IsNullOrEmpty(documentPreviewInfo.FileName))
            {
                throw new ApiException(Core.ErrorCode.DocGenTemplateLoadFailed);
            }
            // Dereferences Task without a guard, so a request with no Task fails with a
            // NullReferenceException rather than an ApiException.
            if (documentPreviewInfo.Task.CustomAttributes == null)
            {
                throw new ApiException(Core.ErrorCode.TaskAttributesLoadFailed);
            }
            if (!File.Exists(documentPreviewInfo.FileName))
            {
                throw new ApiException(Core.ErrorCode.DocGenTemplateLoadFailed);
            }
            if (!_acceptedTemplateExtensions.Contains(Path.GetExtension(documentPreviewInfo.FileName).ToLower()))
            {
                throw new ApiException(Core.ErrorCode.DocGenInvalidTemplate);
            }

            // Declared outside the try so the finally block can delete whatever working copy was
            // created, even when a later step throws.
            string workingPath = null;
            string transcriptHtml = null;
            try
            {
                // The using block closes the working document before the transcript step, which
                // reopens the file by path.
                using (var template = _documentTemplateManager.Generate(documentPreviewInfo.FileName))
                {
                    if (template == null)
                    {
                        throw new ApiException("Failed to create a working document from the provided template.");
                    }

                    workingPath = template.FilePath;
                    if (string.IsNullOrEmpty(workingPath))
                    {
                        throw new ApiException("Working document path was not provided by the document factory.");
                    }

                    var formattedProperties = _documentPropertyFormatter.FormatProperties(documentPreviewInfo.Task.CustomAttributes);
                    var documentProperties = await _documentPropertyBuilder.BuildDocumentProperties(documentPreviewInfo.Task, formattedProperties);
                    // May be null when the task has no transcription or its text is blank; it is
                    // still passed to ReplaceDocumentTranscript.
                    transcriptHtml = await _documentTranscriptBuilder.GetTranscriptHtml(documentPreviewInfo.Task);

                    // A null Sections collection or null entries are skipped rather than failing
                    // the whole generation.
                    foreach (var section in template.Sections ?? Enumerable.Empty<DocumentFormat.OpenXml.OpenXmlElement>())
                    {
                        if (section != null)
                        {
                            _documentPropertyReplacer.ReplaceDocumentProperties(section, documentProperties);
                        }
                    }

                    // Must run inside the using block, before disposal, or the property
                    // replacements are not in the file the transcript step and exporter read.
                    _documentTemplateManager.Save(template);
                }

                // The third argument is the marker that the formatter also stores as the value of
                // the transcript key, so the transcript is placed wherever that marker text went.
                _documentPropertyReplacer.ReplaceDocumentTranscript(workingPath, transcriptHtml, DocumentPropertyFormatter.Field_TranscriptData);
                return _pdfExporter.ConvertToPdf(workingPath);
            }
            finally
            {
                SafeDelete(workingPath);
            }
        }

        /// <summary>
        /// Errors are swallowed so cleanup in the finally block can never replace the exception
        /// that made generation fail.
        /// </summary>
        private void SafeDelete(string path)
        {
            try
            {
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch { }
        }
    }
}
