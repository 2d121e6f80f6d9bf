using System.Collections.Generic;
using System.Security.Claims;

namespace TalraLio.Security.Identity
{    
    /// <summary>
    /// Provides access to a container of claims.
    /// </summary>
    public interface IClaimsProvider
    {
        /// <summary>
        /// Retrieves a claims container.
        /// </summary>
        /// <returns>The claims container</returns>
        IEnumerable<Claim> GetClaims();
    }

    /// <summary>
    /// Provides a way to transform a <see cref="Claim"/> based on defined logic.
    /// </summary>
    public interface IClaimsTransfomer
    {
        /// <summary>
        /// Transforms a <see cref="Claim"/> into another <see cref="Claim"/>.
        /// </summary>
        /// <param name="claim">The claim to be transformed</param>
        /// <returns>The transformed claim</returns>
        Claim Transform(Claim claim);
    }
}
