/*
 * Prism pub-sub event whose settable payload holds an attachment type, a count, an action string
 * and an array of sizes.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    public class AttachEventArgs
    {
        public string AttachmentType { get; set; }
        public int AttachmentCount { get; set; }
        public string AttachAction { get; set; }
        public long[] AttachmentSizes {get;set;}
    }

    public class AttachEvent : PubSubEvent<AttachEventArgs>
    {
    }
}
