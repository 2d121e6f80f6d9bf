namespace TalraLio.Client.API.Comms.Session.States
{
    /// <summary>
    /// The backend passed the compatibility check: the user logs on, the local cache is brought up to
    /// date (resync) and the session becomes Active.
    /// </summary>
    internal sealed class AuthenticatedState : SessionStateBase
    {
        public AuthenticatedState(ISessionContext context) : base(context)
        {
        }

        public override State State => State.Authenticated;

        public override void EnterState()
        {
            base.EnterState();
            _context.Logon();
            _context.Resync();
            _context.ChangeState(new ActiveState(_context));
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
