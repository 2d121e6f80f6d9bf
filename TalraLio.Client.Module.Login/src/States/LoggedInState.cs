/*
 * State reached with credentials from either the browser flow or saved credentials; entering it
 * signals that OIDC logon is complete, and Logon passes the credentials to the context.
 */
using System;
using TalraLio.Core.Credentials;

namespace TalraLio.Client.Module.Login.States
{
	internal class LoggedInState : LoginState
	{
		private readonly ICredentials _credentials;

		public LoggedInState(ILoginContext context, ICredentials credentials)
			: base(context)
		{
			_credentials = credentials ?? throw new ArgumentNullException(nameof(credentials));
		}

		public override StateType GetState()
		{
			return StateType.LoggedIn;
		}

		public override void EnterState()
		{
			_context.OidcLogonComplete();
		}

		public override void Logon()
		{
			_context.Logon(_credentials);
		}
	}
}
