/*
 * Reads the claims from an injected provider and turns them into a user id, company id and name,
 * principal string, and yes/no checks for rights and roles. Every method calls GetClaims again, so
 * nothing is cached and each result reflects what the provider returns at that moment. Subclasses
 * only choose which provider to pass to the constructor. Lookups by a single claim type use
 * SingleOrDefault, so a duplicated claim of that type throws InvalidOperationException instead of
 * picking one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Security.Claims;
using TalraLio.NetCommon;

namespace TalraLio.Security.Identity.ClaimsManagers
{
    /// <summary>
    /// Provides methods to extract important information from claims, and to perform some checking.
    /// </summary>
    public abstract class ClaimsManagerBase : IClaimsManager
    {
        #region Private member variables

        /// <summary>
        /// Assigned once in the constructor and never null afterwards, so methods use it without
        /// checks.
        /// </summary>
        protected IClaimsProvider _claimsProvider;

        #endregion
        #region Constructors

        protected ClaimsManagerBase(IClaimsProvider claimsProvider)
        {
            // A null provider fails at construction rather than on the first claim lookup.
            _claimsProvider = claimsProvider ?? throw new ArgumentNullException("claimsProvider");
        }

        #endregion

        #region IClaimsManager implementation
        #region Claim extractors

        public Guid GetUserId()
        {
            // Either claim type counts as the user id, but if both are present, or one appears
            // twice, SingleOrDefault throws InvalidOperationException.
            var userClaim = _claimsProvider.GetClaims()
                .SingleOrDefault(x => x.Type == "sub" || x.Type == "http://claimschema.talralio.com/user/passwordexpired");

            if (userClaim == null)
            {
                throw new SecurityException("The user id claim was not found");
            }

            Guid id;
            // An unparseable value throws here, whereas GetCompanyId returns null for the same
            // case.
            if (!Guid.TryParse(userClaim.Value, out id))
            {
                throw new SecurityException("The user id claim was invalid");
            }

            return id;
        }

        public Guid? GetCompanyId()
        {
            var companyIdClaim = _claimsProvider.GetClaims().SingleOrDefault(x => x.Type == "tid");
            Guid companyId;

            // A missing claim, an unparseable value and Guid.Empty all come back as null, so
            // callers cannot tell these three cases apart.
            if (companyIdClaim != null && Guid.TryParse(companyIdClaim.Value, out companyId))
            {
                if (companyId == Guid.Empty)
                {
                    return null;
                }
                else
                {
                    return companyId;
                }
            }

            return null;
        }

        public string GetUserPrincipal()
        {
            var principalClaim = _claimsProvider.GetClaims().SingleOrDefault(x => x.Type == "principal");

            // Null when the claim is absent.
            return principalClaim?.Value;
        }

        public string GetCompanyName()
        {
            var companyNameClaim = _claimsProvider.GetClaims().SingleOrDefault(x => x.Type == "tname");

            return companyNameClaim?.Value;
        }

        #endregion

        public bool ContainsRight(Guid rightId)
        {
            // ToString gives the hyphenated lower-case form, and the comparison ignores case, so a
            // claim value written in upper case still matches the same Guid.
            return _claimsProvider.GetClaims().Any(x => x.Type == "right" && x.Value.Equals(rightId.ToString(), StringComparison.InvariantCultureIgnoreCase));
        }

        public bool IsServiceAccount()
        {
            // Only the short "role" type is checked here, while IsIdentityServer also accepts the
            // Microsoft role URI through IsRoleClaim.
            return _claimsProvider.GetClaims().Any(x => x.Type == "role" && x.Value == "ServiceAccount");
        }

        public bool IsIdentityServer()
        {
            return _claimsProvider.GetClaims().Any(x => IsRoleClaim(x) && x.Value == "IdentityServer");
        }

        public bool HasRole(UserRole role)
        {
            // The role is read as flags, and each set flag adds one required name, so SystemAdmin
            // | Author needs both a "SystemAdmin" and an "Author" role claim.
            List<string> roles = new List<string>();

            if ((role & UserRole.SystemAdmin) == UserRole.SystemAdmin)
            {
                roles.Add("SystemAdmin");
            }

            if ((role & UserRole.CompanyAdmin) == UserRole.CompanyAdmin)
            {
                roles.Add("CompanyAdmin");
            }

            if ((role & UserRole.WorkAdmin) == UserRole.WorkAdmin)
            {
                roles.Add("WorkAdmin");
            }

            if ((role & UserRole.Author) == UserRole.Author)
            {
                roles.Add("Author");
            }

            if ((role & UserRole.Assistant) == UserRole.Assistant)
            {
                roles.Add("Assistant");
            }

            if ((role & UserRole.Clinician) == UserRole.Clinician)
            {
                roles.Add("Clinician");
            }

            // With no recognised flag set, the result is false rather than a vacuous true from the
            // loop below.
            if (roles.Count <= 0)
            {
                return false;
            }
            
            foreach (string claimRole in roles)
            {
                // Only the short "role" type is matched here, and the provider is queried again
                // for each required name.
                if (_claimsProvider.GetClaims().Any(x => x.Type == "role" && x.Value == claimRole) == false)
                {
                    return false;  // required roles claim not found so don't have the role
                }
            }

            return true;
        }

        public IEnumerable<Claim> GetClaims()
        {
            return _claimsProvider.GetClaims();
        }

        #endregion

        #region Private methods

        private static bool IsRoleClaim(Claim claim)
        {
            // Both the short JWT-style type and the WS-Federation role URI are treated as role
            // claims.
            return claim.Type == "role" ||
                   claim.Type == "http://schemas.microsoft.com/ws/2008/06/identity/claims/role";
        }

        #endregion
    }
}
