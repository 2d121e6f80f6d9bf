using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    public enum EnhancedNowNotificationCode
    {
        ClearOutbox,
        // 035 pebble: the open now task got new content / new attachments.
        News_New,
        News_AttachmentsAdded
    }

    [ExcludeFromCodeCoverage] //Simple event with no logic
    public class EnhancedNowNotificationEventArgs
    {
        /// <summary>
        /// A public field, not a property, and may be null.
        /// </summary>
        public EnhancedNowNotificationCode[] Codes;
    }

    [ExcludeFromCodeCoverage] //Simple event with no logic!
    public class EnhancedNowNotificationEvent : PubSubEvent<EnhancedNowNotificationEventArgs>
    {
    }
}
