using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    using Microsoft.Practices.Prism.PubSubEvents;

    /// <summary>
    /// A saving attachment event args class (placeholder for Prism version chanage).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SavingAttachmentEventArgs
    {
    }

    /// <summary>
    /// The saving attachment event notifier.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SavingAttachmentEvent : PubSubEvent<SavingAttachmentEventArgs>
    {
    }
}
