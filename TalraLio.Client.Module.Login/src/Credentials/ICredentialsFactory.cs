/*
 * Creates token credentials from a token result or from a user name and refresh token.
 */
using TalraLio.Client.Oidc;
using TalraLio.Core.Credentials;

namespace TalraLio.Client.Module.Login.Credentials
{
	public interface ICredentialsFactory
	{
		ITokenCredentials Create(TokenResult result);
		ITokenCredentials Create(string userName, string refreshToken);
	}
}
