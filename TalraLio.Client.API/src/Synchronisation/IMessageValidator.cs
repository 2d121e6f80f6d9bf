using System;
using System.Linq;
using TalraLio.Client.API.Comms.Session.Responses;
using TalraLio.Client.API.Logging;

namespace TalraLio.Client.API.Synchronisation
{
    /// <summary>
    /// The public surface of <see cref="MessageValidator"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    internal interface IMessageValidator
    {
        void Configure(LogonResponse response);
        void ValidateHeader(MessageHeader header, string message);
        void ValidateContent(MessageContent content, string message);
    }
}
