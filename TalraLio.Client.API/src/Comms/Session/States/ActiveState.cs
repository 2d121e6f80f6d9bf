/*
 * Active session state: logging off and logging out both call _context.LogOff first and differ
 * only in the next state, InactiveState or LogOutState.
 */
namespace TalraLio.Client.API.Comms.Session.States
{
    internal sealed class ActiveState : SessionStateBase
    {
        public ActiveState(ISessionContext context) : base(context)
        {

        }

        public override State State => State.Active;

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
