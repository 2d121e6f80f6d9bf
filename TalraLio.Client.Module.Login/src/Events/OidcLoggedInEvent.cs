/*
 * Defines a Prism pub-sub event for an OIDC login; its argument class carries no data.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Login.Events
{
    public class OidcLoggedInEventArgs
    {
    }

    public class OidcLoggedInEvent : PubSubEvent<OidcLoggedInEventArgs>
    {
    }
}
