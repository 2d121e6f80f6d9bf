/*
 * Drives a status bar view model through mocked session events and checks its connection
 * indicator, its reconnection countdown and its identity-protocol flags. NewViewModel seeds the
 * session mock with an Inactive state and an empty UserInfo. It also supplies a dispatcher whose
 * Invoke runs each action at once on the calling thread, so every raised event shows in the view
 * model before the next assertion. Tests raise StateChanged, ConnectionRecoveryChanged and
 * ConnectionStatusChanged on the mocks held in fields. They then read back the view model's
 * properties and the toast events published on the aggregator.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Prism.PubSubEvents;
using Moq;
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Module.StatusBar;
using TalraLio.Client.Module.StatusBar.ViewModel;
using TalraLio.Core;
using Xunit;

namespace TalraLio.Modules.Tests
{
    /// <summary>Job 10: the status bar follows the session's state, its reconnection attempts and the login's identity protocol.</summary>
    public class StatusBarTests
    {
        /// <summary>
        /// The mocks are fields so a test can configure the protocol or change the session state
        /// both before and after NewViewModel builds the view model. xUnit creates a new instance
        /// per test, so setups do not carry over between tests.
        /// </summary>
        private readonly Mock<ISession> _session = new Mock<ISession>();
        private readonly Mock<ISessionInfo> _sessionInfo = new Mock<ISessionInfo>();
        private readonly Mock<IIdentityProtocolProvider> _protocol = new Mock<IIdentityProtocolProvider>();
        private readonly EventAggregator _events = new EventAggregator();

        /// <summary>
        /// Setups run on every call, so a test that needs another protocol must configure _protocol
        /// before calling this. The Inactive state set here is the one a later Setup in the
        /// aborted-session test replaces.
        /// </summary>
        private StatusBarViewModel NewViewModel()
        {
            _sessionInfo.Setup(x => x.State).Returns(State.Inactive);
            _sessionInfo.Setup(x => x.UserInfo).Returns(new UserInfo());
            _session.Setup(x => x.SessionInfo).Returns(_sessionInfo.Object);
            var dispatcher = new Mock<IDispatcher>();
            // Runs each dispatched action synchronously, so the view model's updates are visible
            // as soon as a Raise call returns.
            dispatcher.Setup(x => x.Invoke(It.IsAny<Action>())).Callback<Action>(a => a());
            return new StatusBarViewModel(_session.Object, _events, _protocol.Object, Mock.Of<IConfigEditor>(), Mock.Of<IClientApplication>(), dispatcher.Object);
        }

        [Fact]
        public void Connection_indicator_follows_session_state_and_reconnection()
        {
            var viewModel = NewViewModel();
            var changes = new List<string>();
            // Records property names so the test can check that a change notification was raised,
            // not only that the value moved.
            viewModel.PropertyChanged += (s, e) => changes.Add(e.PropertyName);
            // With the session seeded as Inactive and no event raised yet, the indicator starts at
            // Disconnected.
            Assert.Equal(ConnectionDisplayStatus.Disconnected, viewModel.ConnectionStatus);

            _session.Raise(x => x.StateChanged += null, State.Connecting);
            Assert.Equal(ConnectionDisplayStatus.Connecting, viewModel.ConnectionStatus);
            _session.Raise(x => x.StateChanged += null, State.Connected);
            Assert.Equal(ConnectionDisplayStatus.Connected, viewModel.ConnectionStatus);
            Assert.Contains(nameof(viewModel.ConnectionStatus), changes);

            // A lost connection waiting to retry shows the countdown.
            _session.Raise(x => x.ConnectionRecoveryChanged += null, _session.Object, new ConnectionRecoveryChangedArgs(ConnectionRecoveryStatus.WaitingToReconnect, TimeSpan.FromSeconds(30)));
            Assert.Equal(ConnectionDisplayStatus.Waiting, viewModel.ConnectionStatus);
            Assert.Equal(TimeSpan.FromSeconds(30), viewModel.TimeUntilReconnection);

            // Disconnecting drops the retry information, and later retry reports are ignored.
            _session.Raise(x => x.StateChanged += null, State.Disconnected);
            Assert.Equal(ConnectionDisplayStatus.Disconnected, viewModel.ConnectionStatus);
            Assert.Null(viewModel.TimeUntilReconnection);
            _session.Raise(x => x.ConnectionRecoveryChanged += null, _session.Object, new ConnectionRecoveryChangedArgs(ConnectionRecoveryStatus.Connecting));
            Assert.Equal(ConnectionDisplayStatus.Disconnected, viewModel.ConnectionStatus);
        }

        [Fact]
        public void A_status_bar_made_while_the_session_is_active_shows_connected()
        {
            var viewModel = NewViewModel();

            // The session reports Active once it is up (a status bar resolved after logon is seeded with it).
            _session.Raise(x => x.StateChanged += null, State.Active);

            // Active maps to the same Connected display as the Connected state does.
            Assert.Equal(ConnectionDisplayStatus.Connected, viewModel.ConnectionStatus);
        }

        [Fact]
        public void An_aborted_open_id_session_asks_once_for_credentials()
        {
            // Configured before the view model is built, so UsingOpenId already reflects OpenID
            // Connect.
            _protocol.Setup(x => x.Protocol).Returns(IdentityProtocol.OpenIdConnect);
            var viewModel = NewViewModel();
            var toasts = new List<ToastNotificationRequestEventArgs>();
            // keepSubscriberReferenceAlive is true so the toasts.Add delegate is held strongly.
            // PublisherThread delivers each toast inside the Raise call that caused it.
            _events.GetEvent<ToastNotificationRequestEvent>().Subscribe(toasts.Add, ThreadOption.PublisherThread, true);
            Assert.True(viewModel.UsingOpenId);

            // Aborted is supplied through SessionInfo.State, because the disconnect args below
            // only carry Disconnected with an Unknown reason.
            _sessionInfo.Setup(x => x.State).Returns(State.Aborted);
            // The same disconnect is raised twice to check that the credential prompt and its
            // alert toast happen only once.
            _session.Raise(x => x.ConnectionStatusChanged += null, _session.Object, new ConnectionStatusChangedArgs(ConnectionStatus.Disconnected, ConnectionStatusChangeReason.Unknown));
            _session.Raise(x => x.ConnectionStatusChanged += null, _session.Object, new ConnectionStatusChangedArgs(ConnectionStatus.Disconnected, ConnectionStatusChangeReason.Unknown));

            Assert.True(viewModel.ChangePassword);
            // Assert.Single fails if the second disconnect published a second toast.
            var toast = Assert.Single(toasts);
            Assert.True(toast.IsAlert);
        }
    }
}
