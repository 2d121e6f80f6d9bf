using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Synchronisation
{
    /// <summary>
    /// The public surface of <see cref="MessageProcessorAsync"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface IMessageProcessorAsync
    {
        event Action ProcessingFailed;
        void ProcessMessage(string xml);
        void ProcessResponse(long id, string xml);
        void Start();
        void Stop();
    }
}
