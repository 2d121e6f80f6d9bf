/*
 * Exposes a ClaimsPrincipal through a read-only Current property.
 */
using System.Security.Claims;

namespace TalraLio.Security.Identity.Wrappers
{
    public interface IClaimsPrincipalWrapper
    {
        ClaimsPrincipal Current { get; }
    }
}
