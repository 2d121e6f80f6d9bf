using System.Threading.Tasks;
using TalraLio.Module.Tasks.Models;

namespace TalraLio.Module.Tasks.Helpers.DocumentGenerator
{
    /// <summary>
    /// Generates a document using all required properties for the provide input of the
    /// <see cref="DocumentInfo"/> model.
    /// </summary>
    internal interface IDocumentGenerator
    {
        /// <summary>
        /// Generates a document as bytes using all required properties for the provide input of the
        /// <see cref="DocumentInfo"/> model.
        /// </summary>
        Task<byte[]> Generate(DocumentInfo documentPreviewInfo);
    }
}
