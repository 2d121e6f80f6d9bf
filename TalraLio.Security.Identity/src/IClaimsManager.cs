using System;
using TalraLio.NetCommon;

namespace TalraLio.Security.Identity
{
    /// <summary>
    /// The claims manager (see <see cref="IClaimsProvider"/>) that provides claims to be used in ALIGN applications.  
    /// </summary>
    public interface IClaimsManager : IClaimsProvider
    {
        /// <summary>
        /// Gets the User Id from the configured claims provider.
        /// </summary>
        /// <returns>Returns the UserId from the configured claims provider.</returns>
        Guid GetUserId();

        /// <summary>
        /// Gets the name of the company from the configured claims provider.
        /// </summary>
        /// <returns>Returns the name of the company from the configured claims provider.</returns>
        string GetCompanyName();

        /// <summary>
        /// Gets the id of the company from the configured claims provider.
        /// </summary>
        /// <returns>Returns the id of the company from the configured claims provider.</returns>
        Guid? GetCompanyId();

        /// <summary>
        /// Gets the user principal from the configured claims provider.
        /// </summary>
        /// <returns>Returns the user principal from the configured claims provider.</returns>
        string GetUserPrincipal();

        /// <summary>
        /// Checks to see if the current claims provider contains a right with the same value as rightId.
        /// </summary>
        /// <param name="rightId">The right to check for.</param>
        /// <returns>Returns if the provider contains the right.</returns>
        bool ContainsRight(Guid rightId);

        /// <summary>
        /// Checks to see if the current claims have the role.
        /// </summary>
        /// <param name="role">The role to check for</param>
        /// <returns>Returns if the provider contains the role.</returns>
        bool HasRole(UserRole role);

        /// <summary>
        /// Checks whether the claims represent a service account.
        /// </summary>
        /// <returns>Returns if the claims represent a service account</returns>
        bool IsServiceAccount();

        /// <summary>
        /// Checks whether the claims represent an Identity Server account
        /// </summary>
        /// <returns>Returns if the claims represent an Identity Server account</returns>
        bool IsIdentityServer();
    }
}
