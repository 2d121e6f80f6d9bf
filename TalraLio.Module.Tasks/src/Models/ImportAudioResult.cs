namespace TalraLio.Module.Tasks.Models
{
    using TalraLio.Core;

    /// <summary>
    /// The result of the import attachment / audio File Method.
    /// </summary>
    public class ImportAudioResult
    {
        /// <summary>
        /// Gets or sets a value indicating whether the task is confidential.
        /// </summary>
        public bool Confidential { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the result of the import action.
        /// </summary>
        public ErrorCode ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the number of milliseconds that the dictation takes place within.
        /// </summary>
        public int DictationLength { get; set; }
    }
}
