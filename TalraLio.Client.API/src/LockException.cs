/*
 * Reports a lock failure as an ApiException whose ErrorCode is always TaskLocked.
 */
using TalraLio.Core;

namespace TalraLio.Client.API
{
    public class LockException : ApiException
    {
        /// <summary>
        /// Builds an empty message.
        /// </summary>
        public LockException(TalraLio.Services.Common.Model.Task task)
            : this(string.Empty)
        { }

        public LockException(string errorMessage)
            : base(ErrorCode.TaskLocked, errorMessage)
        { }
    }
}
