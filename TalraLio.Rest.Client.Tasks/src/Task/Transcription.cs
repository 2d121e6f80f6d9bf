namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// References a supported transcript medium.
    /// </summary>
    public class Transcription
    {
        /// <summary>
        /// Text file which contains the transcribed text.
        /// </summary>
        public TranscriptionFileReference TextFile { get; set; }

        /// <summary>
        /// Indexing file which provides positional information about the text contents.
        /// </summary>
        public TranscriptionFileReference IndexFile { get; set; }

        /// <summary>
        /// Flag if the transcription can be used to help with speech recognition training.
        /// </summary>
        public bool UseForTraining { get; set; }
    }
}
