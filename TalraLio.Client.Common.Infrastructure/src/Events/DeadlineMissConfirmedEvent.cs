using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Both types are empty markers; the event carries no detail about the deadline.
    /// </summary>
    [ExcludeFromCodeCoverage] //Simple event with no logic!
    public class DeadlineMissConfirmedEvent : PubSubEvent<DeadlineMissConfirmedEventArgs>
    {
    }

    [ExcludeFromCodeCoverage] //Simple args with no logic!
    public class DeadlineMissConfirmedEventArgs
    {
    }
}
