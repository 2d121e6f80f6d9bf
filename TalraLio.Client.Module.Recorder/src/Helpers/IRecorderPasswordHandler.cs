namespace TalraLio.Client.Module.Recorder.Helpers
{
    /// <summary>
    /// Handler responsible for registering the recorder to the password prompt
    /// </summary>
    public interface IRecorderPasswordHandler
    {
        /// <summary>
        /// Registers the recorder with the password prompt.
        /// </summary>
        void Register();
    }
}
