/*
 * Declares asynchronously getting a task's transcript as an HTML string.
 */
using TalraLio.Module.Tasks.Models;
using System.Threading.Tasks;

namespace TalraLio.Module.Tasks.Helpers.DocumentGenerator
{
    internal interface IDocumentTranscriptBuilder
    {
        Task<string> GetTranscriptHtml(Models.Task task);
    }
}
