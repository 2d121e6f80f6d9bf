namespace TalraLio.Client.Module.Recorder.Events
{
    using System.Diagnostics.CodeAnalysis;
    using TalraLio.Client.Module.Recorder.Helpers;

    /// <summary>
    /// Represents an event argument for when the rest recorder button is clicked.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AudioControlsOperationEventArgs
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioControlsOperationEventArgs" /> class.
        /// </summary>
        /// <param name="audioControlsOperation">Type of the audio control.</param>
        public AudioControlsOperationEventArgs(AudioControlsOperation? audioControlsOperation)
        {
            // Null is allowed and is passed on to subscribers unchanged; the meaning of a null
            // operation is left to the handlers.
            this.AudioControlsOperation = audioControlsOperation;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets whether the recorder is to start setting up audio controls
        /// </summary>
        public AudioControlsOperation? AudioControlsOperation { get; }

        #endregion Properties
    }
}
