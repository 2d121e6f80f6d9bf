/*
 * Prism pub-sub event that carries a task whose audio should be prepared for splitting.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class PrepareAudioForSplitEvent : PubSubEvent<PrepareAudioForSplitEventArgs> { }
}
