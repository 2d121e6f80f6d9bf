/*
 * Supplies a security token on demand to the token-based Create overloads of the service
 * factories.
 */
using System.IdentityModel.Tokens;

namespace TalraLio.Services.Factory.Interfaces
{
    public interface ISecurityTokenProvider
    {
        SecurityToken GetSecurityToken();
    }
}
