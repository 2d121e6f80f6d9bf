/*
 * Receives an event that is registering itself, so that it can be stored.
 */
using TalraLio.Client.API.Common.Events.Models;

namespace TalraLio.Client.API.Common.Events.Helpers
{
    internal interface IRegistrationContext
    {
        void AddToRegistry(IRegisteredEvent registeredEvent);
    }
}
