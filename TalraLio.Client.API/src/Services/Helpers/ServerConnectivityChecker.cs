/*
 * Lets callers require a live server: VerifyOnline throws ApiException with ErrorCode.Offline
 * unless the session's SessionInfo reports State.Active, and a null SessionInfo also counts as
 * offline.
 */
using System;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Core;

namespace TalraLio.Client.API.Services.Helpers
{
    internal class ServerConnectivityChecker : IServerConnectivityChecker
    {
        private readonly ISession _session;

        public ServerConnectivityChecker(ISession session)
        {
            _session = session ?? throw new ArgumentNullException(nameof(session));
        }

        public void VerifyOnline()
        {
            if (_session?.SessionInfo?.State != State.Active)
            {
                throw new ApiException(ErrorCode.Offline);
            }
        }
    }
}
