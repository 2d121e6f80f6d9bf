/*
 * Converts a document file to PDF bytes in memory with the DevExpress RichEditDocumentServer: it
 * loads the file by path, exports into a MemoryStream and disposes both afterwards.
 */
using DevExpress.XtraRichEdit;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace TalraLio.Module.Tasks.Helpers
{
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "Legacy code.")]
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1008:OpeningParenthesisMustBeSpacedCorrectly", Justification = "Legacy code.")]
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1009:ClosingParenthesisMustBeSpacedCorrectly", Justification = "Legacy code.")]
    internal class RichEditPdfExporter : IPdfExporter
    {
        public byte[] ConvertToPdf(string documentPath)
        {
            if (documentPath == null)
            {
                throw new ArgumentNullException(nameof(documentPath));
            }

            using (var documentServer = new RichEditDocumentServer())
            {
                documentServer.LoadDocument(documentPath);
                using (var pdfStream = new MemoryStream())
                {
                    documentServer.ExportToPdf(pdfStream);
                    // ToArray returns exactly the bytes written, without the stream's spare buffer
                    // capacity.
                    return pdfStream.ToArray();
                }
            }
        }
    }
}
