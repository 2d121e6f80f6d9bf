using System;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Data;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Common.Events;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Logging.Extensions;

namespace TalraLio.Client.API.Synchronisation
{
    /// <summary>
    /// The public surface of <see cref="MessageProcessor"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface IMessageProcessor
    {
        void ProcessResponse(long id, string xml);
        void ProcessMessage(string message);
    }
}
