/*
 * Sync session control contract: IsSessionStarted reports whether a session is up, and StartSync
 * returns a Task built from user, version, timestamps and a locale-change flag.
 */
using System;
using System.Threading.Tasks;
using TalraLio.Api.Sync.Contracts.Sync;
using TalraLio.Client.API.Comms.Session.Responses;

namespace TalraLio.Client.API.Comms.Session
{
    internal interface ISyncServiceManager : IConnectionEvents
    {
        bool IsSessionStarted();
        void StartSession();
        void PingSession();
        void StopSession();
        void Close();
        Task StartSync(UserInfo userInfo, ClientVersion version, long timestamp, DateTimeOffset? lastFullRefresh, DateTimeOffset lastReSync, bool localeChanged);
    }
}
