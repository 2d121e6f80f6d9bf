using Microsoft.Practices.Prism.PubSubEvents;
using System;
using TalraLio.Client.Audio.Helpers;

namespace TalraLio.Client.Audio.Helpers
{
    /// <summary>
    /// Type of audio property updated in <see cref="Events.LiveSettingsModifiedEventArgs"/> event.
    /// </summary>
    public enum AudioProperty
    {
        PlaybackVolume = 0,
        RecordingVolume,
        PlaybackSpeed,
        WindingSpeed
    }
}

namespace TalraLio.Client.Audio.Events
{
    /// <summary>
    /// Base <see cref="PubSubEvent{TPayload}"/> class for Live Settings changes.
    /// </summary>
    public class LiveSettingsModifiedEvent : PubSubEvent<LiveSettingsModifiedEventArgs>
    {
    }

    /// <summary>
    /// Allows a subscriber to define a new value for a setting.
    /// </summary>
    public class LiveSettingsModifiedEventArgs
    {
        /// <summary>
        /// The payload is immutable after construction. Sender lets a subscriber skip events that
        /// it raised itself.
        /// </summary>
        public LiveSettingsModifiedEventArgs(object sender, AudioProperty property, double value)
        {
            Sender = sender;
            Property = property;
            Value = value;
        }

        /// <summary>
        /// Who raised the event.
        /// </summary>
        public object Sender { get; private set; }

        /// <summary>
        /// The audio property to modify.
        /// </summary>
        public AudioProperty Property { get; private set; }

        /// <summary>
        /// The new value for the audio property.
        /// </summary>
        public double Value { get; private set; }
    }
}
