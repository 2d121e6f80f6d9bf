/*
 * Declares two operations: inserting transcript HTML into a document file at tag occurrences, and
 * filling property fields under an Open XML element.
 */
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;

namespace TalraLio.Module.Tasks.Helpers.DocumentGenerator
{
    internal interface IDocumentPropertyReplacer
    {
        void ReplaceDocumentTranscript(string documentPath, string transcriptData, string transcriptTag);
        void ReplaceDocumentProperties(OpenXmlElement root, IDictionary<string, string> properties);
    }
}
