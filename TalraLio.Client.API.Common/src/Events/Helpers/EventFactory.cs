/*
 * Creates event instances through their parameterless constructor, so the registry can register
 * one instance per type.
 */
using TalraLio.Client.API.Common.Events.Models;

namespace TalraLio.Client.API.Common.Events.Helpers
{
    internal class EventFactory : IEventFactory
    {
        public TEvent Create<TEvent>() where TEvent : class, IRegisteredEvent, new()
        {
            return new TEvent();
        }
    }
}
