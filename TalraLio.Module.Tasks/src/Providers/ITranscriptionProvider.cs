/*
 * Finds a task's transcription file by id or task model and its idx file by id. It also reads a
 * file's unencrypted text and asynchronously makes sure a file is downloaded.
 */
using TalraLio.Client.API.Model;

namespace TalraLio.Module.Tasks.Providers
{
    internal interface ITranscriptionProvider
    {
        TaskFile GetTranscriptionFile(string taskId);
        TaskFile GetTranscriptionFile(Task task);
        TaskFile GetIdxFile(string taskId);
        string GetUnencryptedText(TaskFile taskFile);
        System.Threading.Tasks.Task EnsureFileIsDownloaded(TaskFile taskFile);
    }
}
