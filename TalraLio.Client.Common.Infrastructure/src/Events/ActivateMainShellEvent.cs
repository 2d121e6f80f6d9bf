/*
 * Prism pub-sub event that carries an empty ActivateMainShellEventArgs payload to its subscribers.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class ActivateMainShellEvent : PubSubEvent<ActivateMainShellEventArgs>
    {
    }
}
