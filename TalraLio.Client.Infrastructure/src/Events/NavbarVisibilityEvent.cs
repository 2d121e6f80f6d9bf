/*
 * Prism event carrying a single IsVisible flag. The payload's setter is private and only the
 * constructor assigns it.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.Infrastructure.Events;

namespace TalraLio.Client.Infrastructure.Events
{
    public class NavbarVisibilityEventArgs
    {
        public bool IsVisible { get; private set; }

        public NavbarVisibilityEventArgs(bool isVisible)
        {
            IsVisible = isVisible;
        }
    }

    public class NavbarVisibilityEvent : PubSubEvent<NavbarVisibilityEventArgs>
    {

    }
}
