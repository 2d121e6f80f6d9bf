/*
 * Event-argument types for session connection changes. The first carries a new connection status
 * and a reason, which defaults to Unknown. The second reports reconnection progress and, while
 * waiting, how long until the next attempt. Both set their values once, in the constructor.
 */
namespace TalraLio.Client.API.Comms.Session
{
    using System;

    public class ConnectionStatusChangedArgs : EventArgs
    {
        public ConnectionStatus ConnectionStatus { get; private set; }

        public ConnectionStatusChangeReason Reason { get; private set; }

        public ConnectionStatusChangedArgs(ConnectionStatus connectionStatus, ConnectionStatusChangeReason reason = ConnectionStatusChangeReason.Unknown)
        {
            ConnectionStatus = connectionStatus;
            Reason = reason;
        }
    }

    public sealed class ConnectionRecoveryChangedArgs : EventArgs
    {
        public ConnectionRecoveryStatus Status { get; }

        public TimeSpan? RemainingDelay { get; }

        public ConnectionRecoveryChangedArgs(ConnectionRecoveryStatus status, TimeSpan? remainingDelay = null)
        {
            // Waiting must come with a remaining delay of zero or more, and any other status must
            // come with none. For example, Waiting with 30 seconds is accepted, while Waiting with
            // null, or another status with 30 seconds, throws ArgumentException.
            if (status == ConnectionRecoveryStatus.Waiting && (!remainingDelay.HasValue || remainingDelay.Value < TimeSpan.Zero))
            {
                throw new ArgumentException("Waiting status requires a deadline and non-negative remaining delay.");
            }

            if (status != ConnectionRecoveryStatus.Waiting && remainingDelay.HasValue)
            {
                throw new ArgumentException("Only waiting status can include retry scheduling data.");
            }

            Status = status;
            RemainingDelay = remainingDelay;
        }
    }
}
