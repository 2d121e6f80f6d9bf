using System.IdentityModel.Tokens.Jwt;

namespace TalraLio.Client.API.Comms
{
    /// <summary>
    /// The REST clients' access token source, plus the decoded token that the module
    /// authorisation reads its claims from (implemented by <see cref="AccessTokenProvider"/>).
    /// </summary>
    internal interface IAccessTokenProvider : TalraLio.Rest.Client.Common.IAccessTokenProvider
    {
        JwtSecurityToken GetJwtToken();
    }
}
