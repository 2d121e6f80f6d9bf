/*
 * Prism event whose payload carries one task. TaskPreviewHelper publishes it after a successful
 * preview.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    public class PreviewTaskEventArgs
    {
        public API.Model.Task Task { get; set; }
    }
    
    public class PreviewTaskEvent : PubSubEvent<PreviewTaskEventArgs>
    {
        
    }
}
