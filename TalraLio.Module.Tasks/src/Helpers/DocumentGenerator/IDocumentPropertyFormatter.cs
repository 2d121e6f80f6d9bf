/*
 * Declares mapping one dictionary of document properties to a formatted dictionary.
 */
using System.Collections.Generic;

namespace TalraLio.Module.Tasks.Helpers.DocumentGenerator
{
    internal interface IDocumentPropertyFormatter
    {
        Dictionary<string, string> FormatProperties(IDictionary<string, string> docProperties);
    }
}
