/*
 * Holds one pending transcription string; Handle applies it asynchronously to an API task model.
 */
using TalraLio.Client.API.Model;

namespace TalraLio.Module.Tasks.Interfaces
{
    public interface IPendingTranscriptionHandler
    {
        void Set(string transcription);
        void Clear();
        string Get();

        bool HasPendingTranscription();
        System.Threading.Tasks.Task Handle(Task task);
    }
}
