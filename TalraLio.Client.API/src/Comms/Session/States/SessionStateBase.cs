namespace TalraLio.Client.API.Comms.Session.States
{
    /// <summary>
    /// One state of the session's state machine (Session holds the current one and forwards Logon,
    /// LogOff, LogOut and Reconnect to it). A state talks to the service and moves the session on
    /// through its <see cref="ISessionContext"/>; an action a state does not handle does nothing.
    /// </summary>
    internal abstract class SessionStateBase
    {
        protected readonly ISessionContext _context;

        protected SessionStateBase(ISessionContext context)
        {
            _context = context ?? throw new System.ArgumentNullException(nameof(context));
        }

        public abstract State State { get; }

        /// <summary>Runs right after the session has made this the current state.</summary>
        public virtual void EnterState()
        {
        }

        /// <summary>Runs right before the session replaces this state.</summary>
        public virtual void ExitState()
        {
        }

        public virtual void Logon()
        {
        }

        public virtual void LogOff()
        {
        }

        public virtual void LogOut()
        {
        }

        public virtual void Reconnect()
        {
        }

        /// <summary>
        /// Connects and moves to Connected (which goes on to the compatibility check); a
        /// DisconnectedException (no server) moves to Offline. Authentication failures propagate.
        /// </summary>
        protected void ConnectOrGoOffline()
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
    }
}
