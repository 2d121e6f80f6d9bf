using System.IdentityModel.Tokens;
using System.Security.Principal;

namespace TalraLio.Security.Identity
{
    /// <summary>
    /// Provides methods for validating and extracting claims from tokens
    /// </summary>
    public interface ISecurityTokenValidator
    {
        /// <summary>
        /// Validates the token and returns the associated identity
        /// </summary>
        /// <param name="token">Token to validate</param>
        /// <returns>Identity associated with the token</returns>
        IIdentity Validate(SecurityToken token);
    }
}
