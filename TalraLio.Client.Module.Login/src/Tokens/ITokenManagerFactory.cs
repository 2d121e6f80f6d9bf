/*
 * Creates a token manager for a given token container.
 */
using TalraLio.Core.Credentials;

namespace TalraLio.Client.Module.Login.Tokens
{
	public interface ITokenManagerFactory
	{
		ITokenManager Create(TokenContainer tokens);
	}
}
