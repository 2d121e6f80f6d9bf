/*
 * Gets or creates the one registered instance of an event type, or only looks it up.
 */
using TalraLio.Client.API.Common.Events.Models;

namespace TalraLio.Client.API.Common.Events.Helpers
{
    internal interface IEventRegistry
    {
        TEvent Register<TEvent>() where TEvent : class, IRegisteredEvent, new();
        TEvent Retrieve<TEvent>() where TEvent : class, IRegisteredEvent, new();
    }
}
