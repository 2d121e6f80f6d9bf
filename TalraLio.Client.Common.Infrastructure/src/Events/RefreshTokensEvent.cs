using TalraLio.Core;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Arguments for the RefreshTokenEvent
    /// </summary>
    public class RefreshTokenEventArgs
    {
        public string UserName { get; }
        public string RefreshToken { get; }
        public ErrorCode? ErrorCode { get; }

        /// <summary>
        /// All values are fixed at construction. ErrorCode stays null unless the publisher passes
        /// one, so subscribers must check it.
        /// </summary>
        public RefreshTokenEventArgs(string userName, string refreshToken, ErrorCode? errorCode = null)
        {
            UserName = userName;
            RefreshToken = refreshToken;
            ErrorCode = errorCode;
        }
    }
    /// <summary>
    /// Signals that the Stored Connection tokens have been refreshed
    /// </summary>
    public class RefreshTokensEvent : PubSubEvent<RefreshTokenEventArgs>
    {
    }
}
