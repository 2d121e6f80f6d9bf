namespace TalraLio.Client.API.Comms.Session.States
{
    /// <summary>
    /// The connection dropped after the session was up. Reconnect (or Logon) connects again and goes
    /// through the compatibility check back to Active.
    /// </summary>
    internal sealed class DisconnectedState : SessionStateBase
    {
        public DisconnectedState(ISessionContext context) : base(context)
        {
        }

        public override State State => State.Disconnected;

        public override void Logon()
        {
            Reconnect();
        }

        public override void Reconnect()
        {
            try
            {
                _context.Connect();
                _context.ChangeState(new ConnectedState(_context));
            }
            catch (DisconnectedException)
            {
                // The server is still unreachable: stay disconnected until the next attempt.
            }
        }

        public override void LogOff()
        {
            _context.LogOff();
            _context.ChangeState(new InactiveState(_context));
        }

        public override void LogOut()
        {
            _context.LogOff();
            _context.ChangeState(new LogOutState(_context));
        }
    }
}
