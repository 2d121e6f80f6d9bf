/*
 * Credentials carried as tokens: the claims principal, the identity, access and refresh tokens and
 * their optional expiry.
 */
using System.Security.Claims;

namespace TalraLio.Core.Credentials
{
    public interface ITokenCredentials : ICredentials
    {
        ClaimsPrincipal User
        {
            get;
        }

        string IdentityToken
        {
            get;
        }

        string AccessToken
        {
            get;
        }

        string RefreshToken
        {
            get;
        }

        System.DateTime? Expiration
        {
            get;
        }

        /// <summary>
        /// The manager that holds these tokens and refreshes them.
        /// </summary>
        ITokenManager TokenManager
        {
            get;
        }
    }
}
