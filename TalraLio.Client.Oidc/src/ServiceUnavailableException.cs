/*
 * Thrown by OidcClientWrapper.GetOpenIdSettings when the discovery document can't be fetched or
 * comes back as an error.
 */
using System;

namespace TalraLio.Client.Oidc
{
    public class ServiceUnavailableException: Exception
    {
        public ServiceUnavailableException() 
        {
        }

        public ServiceUnavailableException(string message): base(message)
        {
        }

    }
}
