using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using TalraLio.NetCommon;

namespace TalraLio.Core.Claims.Extensions;

/// <summary>
/// Utility method for extracting single occurrence Claims directly from a ClaimsPrincipal object.
/// These applications can be used to extract/query the claims if any specific values are required
/// by an application action.
/// </summary>
public static class ClaimsPrincipalExtensions
{
    /// <summary>
    /// The User GUID of the User who logs into the system. This is a guid generated
    /// by Thinare for a creating a user and does not relate to an AD derived GUID. 
    /// </summary>
    /// <param name="principal"></param>
    /// <returns>The Guid</returns>
    /// <exception cref="InvalidOperationException">If the Id claim has not been set or if the ID is not a valid GUID</exception>
    public static Guid GetUserId(this ClaimsPrincipal principal)
    {
        // FindFirst searches every identity of the principal. Only the first matching claim is
        // read; later ones are ignored.
        Claim claim = principal.FindFirst(x => x.Type == TalraLioClaimTypes.UserId);

        if (claim == null)
            throw new InvalidOperationException("The user id claim was not found");

        Guid result;

        if (!Guid.TryParse(claim.Value, out result))
            throw new InvalidOperationException("The user id claim value was not in guid format");

        return result;
    }

    /// <summary>
    /// These getters return null when the claim is absent, rather than throwing as GetUserId does.
    /// </summary>
    public static string? GetUserPrincipal(this ClaimsPrincipal principal)
    {
        return principal.FindFirst(x => x.Type == TalraLioClaimTypes.UserPrincipal)?.Value;
    }

    public static string? GetUserName(this ClaimsPrincipal principal)
    {
        return principal.FindFirst(x => x.Type == TalraLioClaimTypes.Name)?.Value;
    }

    public static string? GetIdentityProvider(this ClaimsPrincipal principal)
    {
        // A literal claim type that has no constant in TalraLioClaimTypes.
        return principal.FindFirst(x => x.Type == "idp")?.Value;
    }

    public static string? GetCompanyId(this ClaimsPrincipal principal)
    {
        return principal.FindFirst(x => x.Type == TalraLioClaimTypes.CompanyId)?.Value;
    }

    /// <summary>
    /// Gets values for all of the claimed roles a user may be in. These roles are directly 
    /// related to the level of administration a user has within Thinare. 
    /// </summary>
    /// <param name="principal"></param>
    /// <returns>The user roles</returns>
    public static UserRole GetUserRole(this ClaimsPrincipal principal)
    {
        // Flags accumulate. A user with Author and WorkAdmin roles gets FeeEarner | WorkAdmin. If
        // no role matches, the result stays Undefined.
        var claimedRole = UserRole.Undefined;

        // Only the short "role" type is read, not Legacy.Role.
        IEnumerable<Claim> roles = principal.FindAll(x => x.Type == TalraLioClaimTypes.Role);

        // Role names differ from flag names: Author sets FeeEarner and Assistant sets Secretary.
        if (roles.Any(x => x.Value == TalraLioClaimValues.Roles.Author))
            claimedRole |= UserRole.FeeEarner;

        if (roles.Any(x => x.Value == TalraLioClaimValues.Roles.Assistant))
            claimedRole |= UserRole.Secretary;

        if (roles.Any(x => x.Value == TalraLioClaimValues.Roles.WorkAdmin))
            claimedRole |= UserRole.WorkAdmin;

        if (roles.Any(x => x.Value == TalraLioClaimValues.Roles.CompanyAdmin))
            claimedRole |= UserRole.CompanyAdmin;

        if (roles.Any(x => x.Value == TalraLioClaimValues.Roles.SystemAdmin))
            claimedRole |= UserRole.SystemAdmin;

        if (roles.Any(x => x.Value == TalraLioClaimValues.Roles.Clinician))
            claimedRole |= UserRole.Clinician;

        return claimedRole;
    }
}
