namespace TalraLio.Client.Module.Recorder.Events
{
    using System.Diagnostics.CodeAnalysis;
    using TalraLio.Client.Module.Recorder.Helpers;
    using Microsoft.Practices.Prism.PubSubEvents;

    /// <summary>
    /// Represents a publish subscribe event which indicates when the recorder starts or stops
    /// AudioControls adjustment operation.
    /// <see cref="PubSubEvent{TPayload}" />
    /// </summary>
    /// <remarks>
    /// This event sends message to AudioRequest plugin to strat or stop adjusting the AudioControls. 
    /// </remarks>
    [ExcludeFromCodeCoverage]
    public class AudioControlsOperationEvent : PubSubEvent<AudioControlsOperationEventArgs>
    {
    }
}
