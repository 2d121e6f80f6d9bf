using TalraLio.Core.Credentials;

namespace TalraLio.Client.API.Comms.Session
{
    /// <summary>
    /// Defines the methods used to control the session with the server.  This is the synchronous equivalent
    /// in behaviour to ISessionServiceManager. 
    /// </summary>
    internal interface ISessionService : IConnectionEvents
    {
        /// <summary>
        /// Starts the session for the given credentials; the user manager receives the user, client
        /// id, licences and client details.
        /// </summary>
        void StartSession(ICredentials credential, ISessionUserManager sessionUserManager);
        void Logon(ICredentials credentials, ISessionUserManager sessionUserManager, int locale);
        /// <summary>
        /// Same arguments as Logon, for signing in without the server.
        /// </summary>
        void LogonOffline(ICredentials credentials, ISessionUserManager sessionUserManager, int locale);
        void ReSync();
        void PingSession();
        void StopSession();
        /// <summary>
        /// When gracefully is false the disconnect does not wait for an orderly close.
        /// </summary>
        void Disconnect(bool gracefully);
        void LogOut(ICredentials credentials);
    }
}
