/*
 * An email made from a transcription, with an HTML body and a title.
 */
namespace TalraLio.Module.Tasks.Models
{
    internal class TranscriptionEmail
    {
        public string BodyHtml { get; set; }
        public string Title { get; set; }
    }
}
