using System.Threading.Tasks;
using TalraLio.Core.Credentials;

namespace TalraLio.Client.Module.Login.Credentials
{
	// Return credentials if we have previously logged on.
	public interface ICredentialsProvider
	{
		/// <summary>
		/// Resolves to null when no earlier logon is stored.
		/// </summary>
		Task<ITokenCredentials> GetCredentialsAsync();
	}
}
