/*
 * Holds one replaceable credentials object; each SetCredentials stores it, then raises
 * CredentialsChanged with null event args, so handlers read the new value through GetCredentials.
 */
using System;

namespace TalraLio.Core.Credentials
{
	public class EditableCredentialsProvider : IEditableCredentialsProvider
	{
		private ICredentials _credentials;

		public event EventHandler CredentialsChanged;

		public void SetCredentials(ICredentials credentials)
		{
			_credentials = credentials;
			CredentialsChanged?.Invoke(this, null);
		}

		public ICredentials GetCredentials()
		{
			return _credentials;
		}
	}
}
