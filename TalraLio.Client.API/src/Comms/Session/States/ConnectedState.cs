/*
 * Entering this state hands straight on to CompatibilityCheckState; until then, LogOff and LogOut
 * log off the service and move to Inactive or LogOut.
 */
namespace TalraLio.Client.API.Comms.Session.States
{
    /// <summary>
    /// The session with the server is started; the backend's compatibility is checked next.
    /// </summary>
    internal sealed class ConnectedState : SessionStateBase
    {
        public ConnectedState(ISessionContext context) : base(context)
        {
        }

        public override State State => State.Connected;

        public override void EnterState()
        {
            base.EnterState();
            _context.ChangeState(new CompatibilityCheckState(_context));
        }

        public override void LogOff()
        {
            _context.LogOff();
            _context.ChangeState(new InactiveState(_context));
        }

        /// <summary>
        /// Same as LogOff, except that the session ends in LogOutState rather than InactiveState.
        /// </summary>
        public override void LogOut()
        {
            _context.LogOff();
            _context.ChangeState(new LogOutState(_context));
        }
    }
}
