namespace TalraLio.Client.Module.Recorder.Events
{
    using TalraLio.Client.Audio.Interfaces;

    /// <summary>
    /// Represents an event argument for when the recording has been initialised.
    /// <see cref="RecordingInitialisedEvent" />
    /// </summary>
    public class RecordingInitialisedEventArgs
    {
        /// <summary>
        /// Gets the recording.
        /// </summary>
        /// <value>
        /// The recording.
        /// </value>
        public IRecording Recording { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingInitialisedEventArgs" /> class.
        /// </summary>
        /// <param name="recording">The recording.</param>
        public RecordingInitialisedEventArgs(IRecording recording)
        {
            // The recording is stored as given, without a null check, and cannot be replaced after
            // construction.
            Recording = recording;
        }
    }
}
