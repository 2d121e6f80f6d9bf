using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Audio.PrismEvents
{
    namespace TalraLio.Client.Audio.PrismEvents
    {
        /// <summary>
        /// Event the update audio position.
        /// The <see cref="AudioPositionUpdateEventArgs"/> will indicate which part of the Audio Ribbon is receiving an update
        /// </summary>
        public class AudioPositionUpdateEvent : PubSubEvent<AudioPositionUpdateEventArgs>
        {
        }

        /// <summary>
        /// Defines the position update to be done to one or many RibbonBases
        /// </summary>
        public class AudioPositionUpdateEventArgs
        {
            /// <summary>
            /// Gets or sets the offset in terms of length. It is expected to be positive values as for V1
            /// </summary>
            public double Position { get; set; }

            /// <summary>
            /// Usually the update is the result of user interaction with the Audio Ribbon. In this
            /// specific case the ClientPosition will be updated and the Ribbon will see a Play or Dragging position update depending on the State (Playing, Stopped)
            /// Sometimes the update is lower in the stack. In this case
            /// the position passed here will be the new ModelPosition and so this Argument will be set to true.
            /// </summary>
            public bool DiscardChangeIfNotInPlayBack { get; set; }
        }
    }
}
