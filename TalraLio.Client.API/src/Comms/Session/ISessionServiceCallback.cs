/*
 * Callback contract that adds message-received and response-received events to the inherited
 * session callback and connection events.
 */
using TalraLio.WcfComms.Common.Interfaces;

namespace TalraLio.Client.API.Comms.Session
{
    internal interface ISessionServiceCallback : IBhSessionCallback, IConnectionEvents
    {
        event MessageReceivedHandler OnMessageReceived;
        event ResponseReceivedHandler OnResponseReceived;
    }
}
