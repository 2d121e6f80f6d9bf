/*
 * Turns token strings into encrypted strings and back again.
 */
namespace TalraLio.Client.Module.Login.Tokens
{
	public interface ITokenProtector
	{
		string Encrypt(string token);
		string Decrypt(string token);
	}
}
