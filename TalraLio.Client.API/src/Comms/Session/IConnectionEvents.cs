/*
 * Declares one parameterless OnDisconnect event that listeners can subscribe to.
 */
using System;

namespace TalraLio.Client.API.Comms.Session
{
    public interface IConnectionEvents
    {
        event Action OnDisconnect;
    }
}
