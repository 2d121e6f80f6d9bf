using System;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Synchronisation.SignalR
{
    using Task = System.Threading.Tasks.Task;
    /// <summary>
    /// The public surface of <see cref="TaskFactoryWrapper"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface ITaskFactoryWrapper
    {
        Task StartNew(Action action, TaskCreationOptions creationOptions);
    }
}
