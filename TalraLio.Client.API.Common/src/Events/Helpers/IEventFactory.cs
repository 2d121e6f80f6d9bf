/*
 * Creates new event instances of a requested registered event type.
 */
using TalraLio.Client.API.Common.Events.Models;

namespace TalraLio.Client.API.Common.Events.Helpers
{
    internal interface IEventFactory
    {
        TEvent Create<TEvent>() where TEvent : class, IRegisteredEvent, new();
    }
}
