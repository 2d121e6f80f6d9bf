/*
 * Declares a single method that returns the reconnection interval as a TimeSpan.
 */
using System;

namespace TalraLio.Client.API.Comms.Session
{
    internal interface IReconnectionManager
    {
        TimeSpan GetReconnectionInterval();
    }
}
