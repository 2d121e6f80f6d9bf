/*
 * Prism event published with a null payload after attachment preferences are saved.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Attachments.Events
{
    [ExcludeFromCodeCoverage]
    public class DefaultAttachmentAddInsChangedEvent : PubSubEvent<object>
    {
    }
}
