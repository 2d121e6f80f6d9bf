/*
 * Lets the caller choose any ErrorCode, unlike LockException's fixed TaskLocked code.
 */
using TalraLio.Core;

namespace TalraLio.Client.API
{
    public class LockException2 : ApiException
    {
        public LockException2(ErrorCode errorCode, string errorMessage)
            : base(errorCode, errorMessage)
        { }
    }
}
