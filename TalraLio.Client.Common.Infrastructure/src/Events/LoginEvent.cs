/*
 * Prism pub-sub event whose payload is an IdentityProvider instance.
 */
using TalraLio.Core.IdentityProviders;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    public class LoginEvent : PubSubEvent<IdentityProvider>
    {
    }
}
