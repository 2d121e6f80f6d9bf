/*
 * Opens a Word template through a disposable working copy in the system temp folder and exposes
 * the parts of it that can be edited. Generate copies the template, opens the copy for writing and
 * gathers the roots of the body, headers, footers, footnotes and endnotes into Sections. The
 * returned DocumentTemplate holds the open document, and from then on the caller owns it. Save
 * writes the same set of parts back into that working copy, so the original template file is never
 * modified. If Generate fails partway, it disposes whatever it opened and removes the copy before
 * rethrowing.
 */
using TalraLio.Module.Tasks.Models;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;

namespace TalraLio.Module.Tasks.Helpers
{
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "Legacy code.")]
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1008:OpeningParenthesisMustBeSpacedCorrectly", Justification = "Legacy code.")]
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1009:ClosingParenthesisMustBeSpacedCorrectly", Justification = "Legacy code.")]
    internal class DocumentTemplateManager : IDocumentTemplateManager
    {
        public DocumentTemplate Generate(string templateFilePath)
        {
            if (templateFilePath == null)
            {
                throw new ArgumentNullException(nameof(templateFilePath));
            }

            // Both start as null so the catch block can tell how far the setup got before the
            // failure.
            string workingFilePath = null;
            WordprocessingDocument document = null;

            try
            {
                // Copy the original file to a working file.
                workingFilePath = this.CopyToWorkingFile(templateFilePath);

                // Open the working file.
                document = WordprocessingDocument.Open(workingFilePath, true);

                // Create the document template.
                var sections = this.BuildSections(document).ToList();
                var documentTemplate = new DocumentTemplate
                {
                    Document = document,
                    FilePath = workingFilePath,
                    Sections = sections
                };

                // Return the template.
                return documentTemplate;
            }
            catch
            {
                // If the document is opened then dispose it.
                if (document != null)
                {
                    // Disposing releases the lock on the working file so that the delete below can
                    // succeed.
                    document.Dispose();
                }

                // If the working file was created then delete it.
                if (!string.IsNullOrEmpty(workingFilePath))
                {
                    // A failed delete is swallowed so that the original exception is the one
                    // rethrown.
                    try
                    {
                        File.Delete(workingFilePath);
                    }
                    catch
                    {
                    }
                }

                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Elements in Sections are edited in place, and each part root is saved through its part.
        /// A missing main part, header, footer, footnotes or endnotes part is skipped by the
        /// null-conditional chain instead of throwing.
        /// </summary>
        public void Save(DocumentTemplate documentTemplate)
        {
            // Save the document.
            documentTemplate.Document.MainDocumentPart?.Document?.Save();

            // Save the headers.
            foreach (var headerPart in documentTemplate.Document.MainDocumentPart?.HeaderParts ?? Enumerable.Empty<HeaderPart>())
            {
                headerPart.Header?.Save();
            }

            // Save the footers.
            foreach (var footerPart in documentTemplate.Document.MainDocumentPart?.FooterParts ?? Enumerable.Empty<FooterPart>())
            {
                footerPart.Footer?.Save();
            }

            // Save the footnotes.
            documentTemplate.Document.MainDocumentPart?.FootnotesPart?.Footnotes?.Save();

            // Save the endnotes.
            documentTemplate.Document.MainDocumentPart?.EndnotesPart?.Endnotes?.Save();
        }

        private string CopyToWorkingFile(string templateFilePath)
        {
            var suffix = Guid.NewGuid().ToString("N");
            // The name combines a UTC timestamp to the second with 32 hex digits of a new GUID, so
            // two calls in the same second still get distinct files. The extension is always
            // .dotx, whatever the source file's extension.
            var fileName = $"Template_{DateTime.UtcNow:yyyyMMdd_HHmmss}{suffix}.dotx";
            var workingFilePath = Path.Combine(Path.GetTempPath(), fileName);

            // Overwrite is allowed, although the GUID suffix already makes a name collision
            // unlikely.
            File.Copy(templateFilePath, workingFilePath, true);

            return workingFilePath;
        }

        /// <summary>
        /// Yields the body first, then every header, then every footer, then footnotes and
        /// endnotes. Absent parts are skipped, so a document with no main part yields nothing.
        /// </summary>
        private IEnumerable<OpenXmlElement> BuildSections(WordprocessingDocument document)
        {
            if (document.MainDocumentPart?.Document != null)
            {
                yield return document.MainDocumentPart.Document;
            }

            foreach (var headerPart in document.MainDocumentPart?.HeaderParts ?? Enumerable.Empty<HeaderPart>())
            {
                if (headerPart.Header != null)
                {
                    yield return headerPart.Header;
                }
            }

            foreach (var footerPart in document.MainDocumentPart?.FooterParts ?? Enumerable.Empty<FooterPart>())
            {
                if (footerPart.Footer != null)
                {
                    yield return footerPart.Footer;
                }
            }

            if (document.MainDocumentPart?.FootnotesPart?.Footnotes != null)
            {
                yield return document.MainDocumentPart.FootnotesPart.Footnotes;
            }

            if (document.MainDocumentPart?.EndnotesPart?.Endnotes != null)
            {
                yield return document.MainDocumentPart.EndnotesPart.Endnotes;
            }
        }
    }
}
