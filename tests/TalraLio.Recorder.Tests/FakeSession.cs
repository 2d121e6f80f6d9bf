/*
 * Serves a fixed set of client services through ISession.GetService, picking each one by type from
 * the array given to the constructor. Every other member returns a fixed empty value or throws:
 * UserId is Guid.Empty, SessionInfo and Logger are null, and the logon, log-off, reconnect,
 * compatibility and settings calls throw NotSupportedException. Code under test that goes beyond
 * service lookup therefore fails at once.
 */
using System;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;

namespace TalraLio.Recorder.Tests
{
    /// <summary>
    /// A session that only serves the client services a test hands it (Moq's proxy of the generic
    /// GetService&lt;T&gt; crashes Mono's runtime, so the session is written out).
    /// </summary>
    internal class FakeSession : ISession
    {
        private readonly IClientService[] _services;

        public FakeSession(params IClientService[] services)
        {
            _services = services;
        }

        /// <summary>
        /// Scans the services in constructor order and returns the first one assignable to T, so if
        /// two services implement T the earlier one wins. If none matches, including when the array
        /// is empty, it throws InvalidOperationException naming T.
        /// </summary>
        public T GetService<T>() where T : IClientService
        {
            foreach (var service in _services)
            {
                if (service is T typed)
                {
                    return typed;
                }
            }

            throw new InvalidOperationException(typeof(T).Name + " is not served by this session");
        }

        public Guid UserId => Guid.Empty;
        public TalraLio.Client.API.Comms.Session.ISessionInfo SessionInfo => null;
        public TalraLio.Client.API.Logging.ILogger Logger => null;
        public TalraLio.Core.Authentication.AuthenticationResult Logon(TalraLio.Core.Credentials.ICredentials credentials, int locale) => throw new NotSupportedException();
        public void LogOff() => throw new NotSupportedException();
        public void LogOut() => throw new NotSupportedException();
        public void Reconnect() => throw new NotSupportedException();
        public TalraLio.Client.API.Services.Models.CompatibilityCheckResult PerformBackendCompatibilityCheck() => throw new NotSupportedException();
        public TalraLio.Client.API.Services.Models.ClientSettings GetClientSettings() => throw new NotSupportedException();
#pragma warning disable 67
        public event ConnectionStatusChangedHandler ConnectionStatusChanged;
        public event EventHandler<TalraLio.Client.API.Comms.Session.ConnectionRecoveryChangedArgs> ConnectionRecoveryChanged;
        public event Action<TalraLio.Client.API.Comms.Session.States.State> StateChanged;
#pragma warning restore 67
    }
}
