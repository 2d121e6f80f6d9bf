/*
 * Prism pub/sub event whose payload is a WPF WindowState value.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Now.Infrastructure.Events
{
    public class WindowStateChangedEvent : PubSubEvent<System.Windows.WindowState>
    {
    }
}
