namespace TalraLio.Rest.Client.Tasks.Models.Task.Requests
{
    /// <summary>
    /// References a supported transcript medium.
    /// </summary>
    public class TaskUpdateTranscription
    {
        /// <summary>
        /// Reference to a text file which contains the transcribed text.
        /// </summary>
        public TaskUpdateFile TextFile { get; set; }

        /// <summary>
        /// Indexing file which provides positional information about the text contents
        /// </summary>
        public TaskUpdateFile IndexFile { get; set; }

        /// <summary>
        /// Flag if the transcription can be used to help with speech recognition training.
        /// </summary>
        public bool UseForTraining { get; set; }
    }
}
