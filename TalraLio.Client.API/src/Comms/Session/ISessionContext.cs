/*
 * Declares what session states can call on their owning session: connect, disconnect, logon online
 * or offline, resync, log off or out, switch state, report reconnect progress, plus its
 * TaskScheduler.
 */
using System.Threading.Tasks;
using TalraLio.Client.API.Comms.Session.States;

namespace TalraLio.Client.API.Comms.Session
{
    internal interface ISessionContext
    {
        TaskScheduler TaskScheduler { get; }

        void Connect();

        void Disconnect(bool gracefully = true);

        void Logon();
        void LogonOffline();

        void Resync();

        void LogOff();
        void LogOut();

        void ChangeState(SessionStateBase state);

        State State { get; }

        void UpdateReconnectingState(SessionStateBase source, ConnectionRecoveryChangedArgs progress);
    }
}
