using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    public enum EnhancedNowNotificationCode
    {
        ClearOutbox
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
