/*
 * Prism event whose payload, ChangeWindowTitleEventArgs, carries a single window title string.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.Infrastructure.Events;

namespace TalraLio.Client.Infrastructure.Events
{
    public class ChangeWindowTitleEvent : PubSubEvent<ChangeWindowTitleEventArgs>
    {
    }
}
