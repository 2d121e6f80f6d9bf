/*
 * Session control contract: DoCommand sends an ICommand and returns its IResponse, and Close is
 * graceful unless told otherwise.
 */
using TalraLio.Client.API.Comms.Session.Commands;
using TalraLio.Client.API.Comms.Session.Responses;

namespace TalraLio.Client.API.Comms.Session
{
    internal interface ISessionServiceManager : IConnectionEvents
    {
        void StartSession();
        void PingSession();
        void StopSession();
        void Close(bool gracefully = true);

        IResponse DoCommand(ICommand command);
    }
}
