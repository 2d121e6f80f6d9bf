/*
 * Windows credentials that, when filling WCF client credentials, blank the Windows domain, user
 * name and password instead of passing the stored values, and set no user-name credential either.
 */
using System.ServiceModel.Description;

namespace TalraLio.Core.Credentials
{
	public class ADCredentials : WindowsCredentials
	{
		#region Constructors

		public ADCredentials(string userName, string password, string domain)
			: base(userName, password, domain)
		{ }

		#endregion

		#region Populate Client Credentials

		public override void PopulateClientCredentials(ref ClientCredentials clientCredentials)
		{
			clientCredentials.Windows.ClientCredential.Domain = string.Empty;
			clientCredentials.Windows.ClientCredential.UserName = string.Empty;
			clientCredentials.Windows.ClientCredential.Password = string.Empty;
		}

		#endregion
	}
}
