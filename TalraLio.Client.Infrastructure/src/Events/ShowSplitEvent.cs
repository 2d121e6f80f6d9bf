/*
 * Defines a Prism pub/sub event whose payload is an args object carrying one Task.
 */
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.API.Model;
using Microsoft.Practices.Prism.PubSubEvents;
namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class ShowSplitEvent : PubSubEvent<ShowSplitEventArgs>
    {
    }

    /// <summary>
    /// Publishers set Task before publishing; nothing here checks it for null.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ShowSplitEventArgs
    {
        /// <summary>
        /// The voice task to show split.
        /// </summary>
        public Task Task { get; set; }
    }
}
