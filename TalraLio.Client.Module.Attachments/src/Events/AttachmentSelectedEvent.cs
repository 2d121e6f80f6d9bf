/*
 * Prism pub-sub event type whose payload is an untyped object.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Attachments.Events
{
    [ExcludeFromCodeCoverage]
    public class AttachmentSelectedEvent : PubSubEvent<object>
    {
    }
}
