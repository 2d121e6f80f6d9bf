/*
 * Prism pub-sub event that carries a task together with the WAV audio to be split.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class AudioReadyForSplitEvent : PubSubEvent<AudioReadyForSplitEventArgs>
    { }
}
