/*
 * WCF session contract: Ping lets callers check that the host answers, and Logon blocks for up to
 * the binding's receive timeout until the session manager reports that the recorder has
 * initialized.
 */
using System;
using System.ServiceModel;
using TalraLio.Client.Module.Services.Helpers;
using TalraLio.Client.Module.Services.Workers;
using TalraLio.Client.Services.Common;
using TalraLio.Services.Common.Faults;
using TalraLio.Client.Services.Common.Interfaces;

namespace TalraLio.Client.Module.Services
{
    /// <summary>
    /// With UseSynchronizationContext false, calls are not posted to the synchronization context
    /// captured when the host opened, so a blocking Logon doesn't tie it up.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, UseSynchronizationContext = false)]
    public class SessionService : ISessionService
    {
        private readonly ISessionManager _sessionManager;
        private readonly TimeSpan _serviceTimeout;

        public SessionService(ISessionManager sessionManager, ITimeoutProvider timeoutProvider)
        {
            if (sessionManager == null) { throw new ArgumentNullException("sessionManager"); }
            if (timeoutProvider == null) { throw new ArgumentNullException("timeoutProvider"); }

            _sessionManager = sessionManager;
            _serviceTimeout = timeoutProvider.GetServiceTimeout();
        }

        public void Ping()
        {
            // no logic needed
        }

        public void Logon()
        {
            // Returns at once if logon already happened; otherwise it waits, and an expired wait
            // throws TimeoutException to the caller.
            if (!_sessionManager.IsLoggedOn() && !_sessionManager.WaitForLogon(_serviceTimeout))
            {
                throw new TimeoutException();
            }
        }
    }
}
