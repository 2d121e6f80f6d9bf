/*
 * Holds a user name and a token manager. The token properties read through the manager's current
 * container on every access, so they reflect any refresh the manager has applied. Password is
 * always empty.
 */
using System;
using System.Security.Claims;
using System.ServiceModel.Description;
using System.Linq;

using TalraLio.Core.Credentials;


namespace TalraLio.Client.Module.Login.Credentials
{
    internal class TokenCredentials : ITokenCredentials
    {
        public string UserName { get; }

        public string Password => String.Empty;                

        public string IdentityToken => TokenManager.Tokens.IdentityToken;

        public string AccessToken => TokenManager.Tokens.AccessToken;

        public string RefreshToken => TokenManager.Tokens.RefreshToken;

        public DateTime? Expiration => TokenManager.Tokens.ExpiryDate;


        public ITokenManager TokenManager { get; }

        public ClaimsPrincipal User { get; }
        

        public TokenCredentials(ClaimsPrincipal user, ITokenManager tokenManager)
        {
            User = user ?? throw new ArgumentNullException(nameof(user));
            TokenManager = tokenManager ?? throw new ArgumentNullException(nameof(tokenManager));

            Claim claim = user.FindFirst("principal");
            if (claim != null)
            {
                UserName = claim.Value.Split('\\').Last().TrimEnd();
                return;
            }

            UserName = User.Identity.Name;
        }

        /// <summary>
        /// Used when restoring from a saved user name; on this path User stays null.
        /// </summary>
        public TokenCredentials(string userName, ITokenManager tokenManager)
        {
            UserName = userName ?? throw new ArgumentNullException(nameof(userName));
            TokenManager = tokenManager ?? throw new ArgumentNullException(nameof(tokenManager));
        }

        public void PopulateClientCredentials(ref ClientCredentials clientCredentials)
        {
            
        }
    }
}
