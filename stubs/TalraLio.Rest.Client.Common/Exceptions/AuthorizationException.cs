// Stand-in for TalraLio.Rest.Client.Common (the maker's REST client base library, not served by any registry):
// the authorization failure of a REST request.
using System;

namespace TalraLio.Rest.Client.Common.Exceptions
{
    public class AuthorizationException : Exception
    {
        public AuthorizationException(string message) : base(message)
        {
        }

        public AuthorizationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
