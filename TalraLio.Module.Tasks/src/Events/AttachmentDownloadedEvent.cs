/*
 * Prism pub-sub event whose payload carries an attachment id and a file path.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Module.Tasks.Events
{
    [ExcludeFromCodeCoverage]
    public class AttachmentDownloadedEvent : PubSubEvent<AttachmentDownloadedEventArgs>
    {
        
    }
}
