/*
 * Saves a task's transcription, supplied as an HTML string.
 */
using TalraLio.Module.Tasks.Models;

namespace TalraLio.Module.Tasks.Writers
{
    public interface ITranscriptionFileWriter
    {
        void Save(Task task, string transcriptionHtml);
    }
}
