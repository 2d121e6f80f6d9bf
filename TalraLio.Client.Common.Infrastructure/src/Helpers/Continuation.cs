using System;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Continuation action. This allows an action to be stored and only executed at the appropriate time.  
    /// Primarily used to allow an asynchronous exception to be rethrown via the appropriate exception reporting.
    /// </summary>
    public class Continuation : IContinuation
    {
        /// <summary>
        /// Gets a value indicating whether the contianation has been Blocked.
        /// </summary>
        public bool IsBlocked { get; protected set; }

        /// <summary>
        /// The action to be called.
        /// </summary>
        protected Action Action;

        /// <summary>
        /// Initializes a new instance of the <see cref="Continuation"/> class.
        /// For a user defined action.
        /// </summary>
        /// <param name="action">User defined action.</param>
        /// <param name="blocked">Flag whether to start blocked or not (default false).</param>
        protected internal Continuation(Action action, bool blocked = false)
        {
            // The action is required up front, so TryInvoke always has something to call.
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            this.Action = action;
            // A continuation made with blocked set to true does nothing on TryInvoke until UnBlock
            // is called.
            this.IsBlocked = blocked;
        }

        /// <summary>
        /// Blocks a continuation.
        /// </summary>
        public void Block()
        {
            this.IsBlocked = true;
        }

        /// <summary>
        /// Unblocks a continuation so that it can be run.
        /// </summary>
        public void UnBlock()
        {
            this.IsBlocked = false;
        }

        /// <summary>
        /// Tries to call the action.
        /// </summary>
        public void TryInvoke()
        {
            // While blocked, the call is dropped rather than queued. A later TryInvoke or
            // UnblockAndInvoke must run it.
            if (IsBlocked == false)
            {
                // Nothing marks the action as done, so each unblocked TryInvoke runs it again.
                this.Action?.Invoke();
            }
        }

        /// <summary>
        /// Unblocks and Invokes.
        /// </summary>
        public void UnblockAndInvoke()
        {
            // The unblock must come first. Otherwise TryInvoke would see the old blocked state and
            // skip the action.
            this.UnBlock();
            this.TryInvoke();
        }
    }
}
