/*
 * Session operations plus a Disconnected event: DoLogon returns a UserInfo, DoReSync returns a
 * bool, both read the session through ISessionInfo, and DoDisconnect takes a graceful flag.
 */
using System;
using TalraLio.Client.API.Data.Model;
using TalraLio.Core.Credentials;

namespace TalraLio.Client.API.Comms.Session
{
    internal interface ISyncServiceWrapper
    {
        event EventHandler Disconnected;

        void DoStartSession(string username);
        UserInfo DoLogon(ICredentials credentials, ISessionInfo sessionInfo, int locale);
        void DoStopSession();
        bool DoReSync(SyncTimestamps timestamps, ISessionInfo sessionInfo, bool localeChanged);
        void DoDisconnect(bool graceful);
        void DoPingSession();
    }
}
