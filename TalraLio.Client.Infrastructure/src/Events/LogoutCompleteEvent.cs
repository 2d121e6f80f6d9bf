/*
 * Prism event UserUpdateResultEvent whose payload carries one ErrorCode, fixed at construction
 * through a get-only property.
 */
using TalraLio.Core;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    public class UserUpdateResultEventArgs
    {
        public ErrorCode ErrorCode
        {
            get;
        }

        public UserUpdateResultEventArgs(ErrorCode errorCode)
        {
            ErrorCode = errorCode;
        }
    }
    public class UserUpdateResultEvent : PubSubEvent<UserUpdateResultEventArgs>
    {
    }
}
