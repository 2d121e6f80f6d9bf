/*
 * Holds the data of one application session. That data is a random session id, the state last
 * reported by the session, the signed-in user, and the licence states. SessionServiceWorker fills
 * it through ISessionUserManager. SetSessionUser must run before SetClientId, because SetClientId
 * writes into the existing UserInfo.
 */
namespace TalraLio.Client.API.Comms.Session
{
    using System.Collections.Generic;
    using TalraLio.Client.API.Common.Constants;
    using TalraLio.Client.API.Comms.Session.States;
    using TalraLio.Client.API.Model;
    using TalraLio.Services.Common;
    using TalraLio.Services.Common.Behaviours;
    using TalraLio.Services.Common.Model.Headers;

    internal class SessionInfo : ISessionInfo, ISessionUserManager
    {
        private readonly List<ClientApplicationLicenceState> _licenceStates;

        public SessionInfo(ISession session, TalraLioApplication application)
        {
            if (session == null)
            {
                throw new System.ArgumentNullException(nameof(session));
            }

            State = State.Inactive;

            // Subscribing here keeps State in step with every state change the session raises
            // after construction.
            session.StateChanged += OnStateChanged;

            SessionId = System.Guid.NewGuid();
            _licenceStates = new List<ClientApplicationLicenceState>();

            Application = application;
        }

        public UserInfo UserInfo { get; private set; }

        public State State { get; private set; }

        public System.Guid SessionId { get; set; }

        /// <summary>
        /// AsReadOnly wraps the live list, so callers see later SetLicenceStates replacements.
        /// </summary>
        public IReadOnlyCollection<ClientApplicationLicenceState> LicenceStates => _licenceStates.AsReadOnly();

        public TalraLioApplication Application { get; }

        public void SetSessionUser(UserInfo userInfo)
        {
            this.UserInfo = userInfo;
        }

        public void SetClientId(System.Guid clientId)
        {
            this.UserInfo.ClientId = clientId;
        }

        public void SetLicenceStates(IEnumerable<ClientApplicationLicenceState> licenceStates)
        {
            // Replaces the whole set rather than merging. Passing an empty sequence leaves no
            // licence states.
            _licenceStates.Clear();
            _licenceStates.AddRange(licenceStates);
        }

        public void SetClientDetails(ClientDetails clientDetails)
        {
            // Adds the details as a custom header through the static CustomHeaders, not on this
            // instance.
            CustomHeaders.AddHeader(clientDetails);
        }

        private void OnStateChanged(State state)
        {
            State = state;
        }
    }
}
