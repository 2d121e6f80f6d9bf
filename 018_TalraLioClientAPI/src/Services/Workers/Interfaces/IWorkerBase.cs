using TalraLio.Client.API.Comms.Session;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    /// <summary>
    /// Shared base for workers. It carries the session information the worker uses for its calls.
    /// </summary>
    internal interface IWorkerBase<out TDataModel, out TApiModel>
    {
        ISessionInfo SessionInfo { get; set; }
    }
}
