/*
 * State in which the session needs credentials. Entering it calls Disconnect(true) on the context,
 * and the optional Reason is only stored. Logon tries to connect and moves to ConnectedState, or
 * to OfflineState on DisconnectedException; any other exception propagates and leaves the state
 * unchanged. LogOut logs off and passes through LogOutState, whose entry finishes the logout.
 */
namespace TalraLio.Client.API.Comms.Session.States
{
    internal sealed class RequireCredentialsState : SessionStateBase
    {
        public RequireCredentialsState(ISessionContext context, ConnectionStatusChangeReason reason = ConnectionStatusChangeReason.Unknown)
            : base(context)
        {
            Reason = reason;
        }
        public override State State => State.RequireCredentials;

        internal ConnectionStatusChangeReason Reason { get; }

        public override void Logon()
        {
            try
            {
                _context.Connect();
                _context.ChangeState(new ConnectedState(_context));
            }
            catch (DisconnectedException)
            {
                _context.ChangeState(new OfflineState(_context));
            }
        }

        public override void LogOut()
        {
            _context.LogOff();
            _context.ChangeState(new LogOutState(_context));
        }

        public override void EnterState()
        {
            base.EnterState();
            _context.Disconnect(true);
        }
    }
}
