using System.Collections.Generic;
using System.Threading.Tasks;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Core.Authentication;
using Xunit;

namespace TalraLio.ClientApi.Tests
{
    /// <summary>The session's state machine: a logon after a failed one that left the session offline.</summary>
    public class SessionStateTests
    {
        [Fact]
        public void Logon_from_offline_connects_again_and_its_failure_comes_back()
        {
            var context = new Context();

            new OfflineState(context).Logon();
            Assert.Equal(new[] { "Connect", nameof(ConnectedState) }, context.Calls);

            context.ConnectFailure = new AuthenticationException(AuthenticationResult.Rejected);
            Assert.Equal(AuthenticationResult.Rejected, Assert.Throws<AuthenticationException>(() => new OfflineState(context).Logon()).Result);
        }

        private sealed class Context : ISessionContext
        {
            public List<string> Calls { get; } = new List<string>();
            public System.Exception ConnectFailure { get; set; }
            public TaskScheduler TaskScheduler => TaskScheduler.Default;
            public State State => State.Offline;

            public void Connect()
            {
                Calls.Add("Connect");
                if (ConnectFailure != null) throw ConnectFailure;
            }

            public void ChangeState(SessionStateBase state) => Calls.Add(state.GetType().Name);
            public void Disconnect(bool gracefully = true) => Calls.Add("Disconnect");
            public void Logon() => Calls.Add("Logon");
            public void LogonOffline() => Calls.Add("LogonOffline");
            public void Resync() => Calls.Add("Resync");
            public void LogOff() => Calls.Add("LogOff");
            public void LogOut() => Calls.Add("LogOut");
            public void UpdateReconnectingState(SessionStateBase source, ConnectionRecoveryChangedArgs progress) { }
        }
    }
}
