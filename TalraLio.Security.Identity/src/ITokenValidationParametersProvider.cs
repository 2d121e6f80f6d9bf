using System.Collections.Generic;
using TalraLio.Services.Common;
using Microsoft.IdentityModel.Tokens;

namespace TalraLio.Security.Identity
{
    /// <summary>
    /// Builds the parameters that JWT validation runs against.
    /// </summary>
    public interface ITokenValidationParametersProvider
    {
		/// <summary>
		/// Provides the delegate to fetch the authority used for validation.
		/// This will ensure the validation uses the correct token signing keys as well as validating the issuer in the token.
		/// The token issuer is validated against the supplied authority as per https://tools.ietf.org/html/rfc7519#section-4.1.1
		/// </summary>
	    void SetAuthorityProvider(IAuthorityProvider authorityProvider);
		
		/// <summary>
		/// Provides the audiences used for the validation.
		/// </summary>
		void SetAudiences(IEnumerable<string> audiences);

        /// <summary>
        /// The result depends on the authority and audiences set beforehand, so set them before
        /// calling this.
        /// </summary>
        TokenValidationParameters GetValidationParameters();

        /// <summary>
        /// Reloads the parameters, for example after the authority's signing keys change.
        /// </summary>
        void Refresh();
    }
}
