/*
 * Transient state: entering it runs LogOut straight away, which calls _context.LogOut and moves to
 * InactiveState.
 */
namespace TalraLio.Client.API.Comms.Session.States
{
    internal class LogOutState : SessionStateBase
    {
        public LogOutState(ISessionContext context) : base(context)
        {
        }

        public override State State => State.LogOut;
        public override void EnterState()
        {
            base.EnterState();
            LogOut();
        }

        public override void LogOut()
        {
            _context.LogOut();
            _context.ChangeState(new InactiveState(_context));
        }
    }
}
