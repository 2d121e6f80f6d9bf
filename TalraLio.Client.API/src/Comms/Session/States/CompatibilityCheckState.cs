/*
 * Runs a backend compatibility check when the session enters this state, then moves the session to
 * the next state according to the result.
 */
using TalraLio.Client.API.Comms.Session.Commands;
using TalraLio.Client.API.Data;
using TalraLio.Client.API.Services;
using TalraLio.Client.API.Services.Models;
using TalraLio.Core;
using TalraLio.Core.Authentication;
namespace TalraLio.Client.API.Comms.Session.States
{
    internal class CompatibilityCheckState : SessionStateBase
    {
        public CompatibilityCheckState(ISessionContext context)
            : base(context)
           {
           }

        public override State State => State.CompatibilityCheck;

        /// <summary>
        /// Passed leads to Authenticated, Unable leads to Offline, and any other result throws
        /// NotSupported from inside EnterState.
        /// </summary>
        public override void EnterState()
        {
            base.EnterState();

            // The context must also implement ISession; otherwise this cast throws
            // InvalidCastException before any state change.
            var compatibilityCheckResult = ((ISession)_context).PerformBackendCompatibilityCheck();

            switch (compatibilityCheckResult)
            {
                case CompatibilityCheckResult.Passed:
                    _context.ChangeState(new AuthenticatedState(_context));
                    break;
                case CompatibilityCheckResult.Unable:
                    _context.ChangeState(new OfflineState(_context));
                    break;
                default:
                    // No ChangeState call happens on this path, so the session stays in this state
                    // when the exception propagates.
                    throw new AuthenticationException(AuthenticationResult.NotSupported);
            }
        }
    }
}
