/*
 * Pairs an API Task with the transcription text that belongs to it.
 */
namespace TalraLio.Module.Tasks.Models
{
    using TalraLio.Client.API.Model;

    internal class PutTranscriptionRequest
    {
        public Task Task { get; set; }

        public string Transcription { get; set; }
    }
}
