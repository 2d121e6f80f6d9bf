/*
 * Prism event carrying an attachment count and an InitialUpdate flag. Both properties are
 * settable, and the event is excluded from code coverage.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;
namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class AttachmentsUpdatedEvent : PubSubEvent<AttachmentsUpdatedEventArgs>
    {
    }

    public class AttachmentsUpdatedEventArgs
    {
        public int AttachmentCount { get; set; }
        public bool  InitialUpdate { get; set; }
    }
}
