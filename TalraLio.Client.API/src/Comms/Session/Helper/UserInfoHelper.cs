using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using TalraLio.Core.Claims.Extensions;
using TalraLio.NetCommon;

namespace TalraLio.Client.API.Comms.Session.Helper
{
    internal static class UserInfoHelper
    {
        internal static UserInfo ToUserInfo(this ClaimsPrincipal claimsPrincipal, int locale)
        {
            if (claimsPrincipal == null)
                throw new ArgumentNullException(nameof(claimsPrincipal));

            // A company id that cannot be parsed as a Guid gives null instead of an exception.
            var companyId = Guid.TryParse(claimsPrincipal.GetCompanyId(), out var parsedCompanyId) ? parsedCompanyId : (Guid?)null;
            
            return new UserInfo()
            {
                UserId = claimsPrincipal.GetUserId(),
                CompanyId = companyId,
                UserName = claimsPrincipal.GetUserPrincipal().Split('\\').Last().TrimEnd(),
                DisplayName = claimsPrincipal.GetUserName(),
                IdentityProvider = claimsPrincipal.GetIdentityProvider(),
                Locale = locale,
                UserRole = claimsPrincipal.GetUserRole()
            };
        }

        internal static UserInfo ToUserInfo(this JwtSecurityToken jwtToken, int locale)
        {
            if (jwtToken == null)
                throw new ArgumentNullException(nameof(jwtToken));

            // FirstOrDefault takes the first claim of each type, so any later duplicates are
            // ignored.
            var subClaim = jwtToken.Claims.FirstOrDefault(x => x.Type == "sub");
            var tenantClaim = jwtToken.Claims.FirstOrDefault(x => x.Type == "tid");
            var principalClaim = jwtToken.Claims.FirstOrDefault(x => x.Type == "principal");
            var displayNameClaim = jwtToken.Claims.FirstOrDefault(x => x.Type == "name");
            var idpClaim = jwtToken.Claims.FirstOrDefault(x => x.Type == "idp");
            var userRole = GetUserRole(jwtToken.Claims);
                    
            // Missing principal or name claims become empty strings rather than null.
            var principal = principalClaim != null ? principalClaim.Value.Split('\\').Last().TrimEnd() : string.Empty;
            var displayName = displayNameClaim != null ? displayNameClaim.Value : string.Empty;
            var companyId = tenantClaim != null && Guid.TryParse(tenantClaim.Value, out var id) ? id : (Guid?)null;

            // A missing sub claim gives Guid.Empty, but a present one must be a Guid, because
            // Guid.Parse throws FormatException otherwise.
            return new UserInfo()
            {
                UserId = subClaim != null ? Guid.Parse(subClaim.Value) : Guid.Empty,
                CompanyId = companyId,
                UserName = principal,
                DisplayName = displayName,
                IdentityProvider = idpClaim != null ? idpClaim.Value : string.Empty,
                Locale = locale,
                UserRole = userRole
            };
        }

        /// <summary>
        /// Combines every matching role claim into one flags value. For example, role claims
        /// "Author" and "SystemAdmin" give Author | SystemAdmin. No role claims give None, and
        /// unrecognised values are skipped. The comparisons are ordinal and case-sensitive, so
        /// "author" does not match.
        /// </summary>
        private static UserRole GetUserRole(IEnumerable<Claim> claims)
        {
            var role = UserRole.None;
            // The claims are copied to a List once so List.Exists can be reused for each role
            // check.
            var jwtRoles = claims.Where(x => x.Type == "role").ToList();
                    
            if(jwtRoles.Exists(x => x.Value == "Author"))
            {
                role |= UserRole.Author;
            }
                    
            if(jwtRoles.Exists(x => x.Value == "Assistant"))
            {
                role |= UserRole.Assistant;
            }
                    
            if(jwtRoles.Exists(x => x.Value == "WorkAdmin"))
            {
                role |= UserRole.WorkAdmin;
            }
                    
            if(jwtRoles.Exists(x => x.Value == "CompanyAdmin"))
            {
                role |= UserRole.CompanyAdmin;
            }
                    
            if(jwtRoles.Exists(x => x.Value == "SystemAdmin"))
            {
                role |= UserRole.SystemAdmin;
            }

            if (jwtRoles.Exists(x => x.Value == "Clinician"))
            {
                role |= UserRole.Clinician;
            }
                    
            return role;
        }
    }
}
