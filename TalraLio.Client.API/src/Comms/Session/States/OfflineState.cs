namespace TalraLio.Client.API.Comms.Session.States
{
    /// <summary>
    /// The server cannot be reached: the user works on the local cache (offline logon). Reconnect
    /// tries the server again.
    /// </summary>
    internal sealed class OfflineState : SessionStateBase
    {
        public OfflineState(ISessionContext context) : base(context)
        {
        }

        public override State State => State.Offline;

        public override void EnterState()
        {
            base.EnterState();
            _context.LogonOffline();
        }

        /// <summary>
        /// A logon after a failed one connects as from Inactive; a failure comes back to the caller.
        /// </summary>
        public override void Logon()
        {
            ConnectOrGoOffline();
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
                // Still no server: stay offline.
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
