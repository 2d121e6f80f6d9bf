/*
 * User name and password credentials that copy themselves into a WCF ClientCredentials object;
 * subclasses override that copy for other credential kinds.
 */
using System;
using System.ServiceModel.Description;

namespace TalraLio.Core.Credentials
{
	public class UserCredentials : ICredentials
	{
		#region Private Fields

		readonly string _userName;
		readonly string _password;

		#endregion

		#region Constructors

		/// <summary>
		/// Null for either argument throws ArgumentNullException, but empty strings are accepted.
		/// </summary>
		public UserCredentials(string userName, string password)
		{
			if (userName == null)
			{
				throw new ArgumentNullException("userName");
			}

			if (password == null)
			{
				throw new ArgumentNullException("password");
			}

			_userName = userName;
			_password = password;
		}

		#endregion

		#region Properties

		public string UserName
		{
			get { return _userName; }
		}

		public string Password
		{
			get { return _password; }
		}

		#endregion

		#region ICredentials

		/// <summary>
		/// Fills only the UserName credential, changing the caller's object in place.
		/// </summary>
		public virtual void PopulateClientCredentials(ref ClientCredentials clientCredentials)
		{
			clientCredentials.UserName.UserName = UserName;
			clientCredentials.UserName.Password = Password;
		}

		#endregion
	}
}
