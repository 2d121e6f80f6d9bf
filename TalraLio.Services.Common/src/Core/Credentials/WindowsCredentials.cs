/*
 * Adds a required domain to user credentials and fills WCF's Windows credential instead of the
 * user-name one.
 */
using System;
using System.ServiceModel.Description;

namespace TalraLio.Core.Credentials
{
	public class WindowsCredentials : UserCredentials, IWindowsCredentials
	{
		#region Private Fields

		readonly string _domain;

		#endregion

		#region Constructors

		/// <summary>
		/// The base checks the user name and password before the domain is checked, so a null user
		/// name is reported first.
		/// </summary>
		public WindowsCredentials(string userName, string password, string domain)
			: base(userName, password)
		{
			if (domain == null)
			{
				throw new ArgumentNullException("domain");
			}

			_domain = domain;
		}

		#endregion

		#region Properties

		public string Domain
		{
			get { return _domain; }
		}

		#endregion

		#region ICredentials

		/// <summary>
		/// Does not call the base.
		/// </summary>
		public override void PopulateClientCredentials(ref ClientCredentials clientCredentials)
		{
			clientCredentials.Windows.ClientCredential.Domain = Domain;
			clientCredentials.Windows.ClientCredential.UserName = UserName;
			clientCredentials.Windows.ClientCredential.Password = Password;
		}

		#endregion
	}
}
