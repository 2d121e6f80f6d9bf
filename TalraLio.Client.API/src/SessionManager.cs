/*
 * Holds the one session for the client; a second SetSession throws. Setting the session subscribes
 * to its user-right service, so every rights change resets the hub service provider. GetSession
 * returns null until a session is set.
 */
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Providers;
using System;

namespace TalraLio.Client.API
{
    internal class SessionManager : ISessionManager
    {
        private readonly IHubServiceProvider _hubServiceProvider;
        private ISession _session;

        public SessionManager(IHubServiceProvider hubServiceProvider)
        {
            _hubServiceProvider = hubServiceProvider;
        }

        public ISession GetSession()
        {
            return _session;
        }

        public void SetSession(ISession session)
        {
            if (_session != null)
            {
                throw new InvalidOperationException();
            }

            _session = session ?? throw new ArgumentNullException(nameof(session));

            // The session is cast to IServiceProvider to reach its generic GetService for the
            // user-right service.
            IUserRightService userRightService = ((IServiceProvider)session).GetService<IUserRightService>();
            userRightService.RightsModified += OnRightsModified;
        }

        private void OnRightsModified(object sender)
        {
            _hubServiceProvider.Reset();
        }
    }
}
