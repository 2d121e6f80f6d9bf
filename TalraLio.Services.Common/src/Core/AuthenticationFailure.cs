/*
 * Wraps an authentication outcome as an integer error code, defaulting to the Rejected result when
 * built with no argument.
 */
using System;
using System.ServiceModel;

namespace TalraLio.Core
{
    [Serializable]
    public class AuthenticationFailure
    {
        public int ErrorCode { get; set; }

        public AuthenticationFailure() : this(AuthenticateResult.Rejected)
        {
           
        }

        public AuthenticationFailure(AuthenticateResult result)
        {
            ErrorCode = (int)result;
        }
    }
}
