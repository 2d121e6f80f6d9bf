namespace TalraLio.Client.Module.Recorder.Helpers
{
    /// <summary>
    /// Entry points for importing an audio file as a new voice task.
    /// </summary>
    public interface IImportManager
    {
        /// <summary>
        /// Check that the session is connected and authors exist, then display the view to select 'On behalf of'
        /// </summary>
        /// <returns>True if a user was selected</returns>
        bool SelectOnBehalfOf();

        /// <summary>
        /// Import an audio file selected by the user and convert it to SELMERIA
        /// </summary>
        void Import();
    }
}
