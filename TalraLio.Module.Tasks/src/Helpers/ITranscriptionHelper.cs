/*
 * Declares asynchronously creating an API task file from transcription HTML.
 */
using System.Threading.Tasks;
using ApiTaskFile = TalraLio.Client.API.Model.TaskFile;

namespace TalraLio.Module.Tasks.Helpers
{
    public interface ITranscriptionHelper
    {
        Task<ApiTaskFile> CreateTranscriptionFile(string html);
    }
}
