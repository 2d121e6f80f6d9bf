/*
 * Declares producing a DocumentTemplate from a template file path, and saving one.
 */
using TalraLio.Module.Tasks.Models;

namespace TalraLio.Module.Tasks.Helpers
{
    internal interface IDocumentTemplateManager
    {
        DocumentTemplate Generate(string templateFilePath);

        void Save(DocumentTemplate documentTemplate);
    }
}
