// Stand-in for TalraLio.Rest.Client.Common (the maker's REST client base library, not served by any registry):
// the authentication failure of a REST request.
using System;

namespace TalraLio.Rest.Client.Common.Exceptions
{
    public class AuthenticationException : Exception
    {
        public AuthenticationException(string message) : base(message)
        {
        }

        public AuthenticationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
