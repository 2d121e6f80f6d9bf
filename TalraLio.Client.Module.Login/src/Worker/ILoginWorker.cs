/*
 * Does the OIDC work behind the login states and, as an ICredentialsProvider, also returns saved
 * credentials. The states call Initialise with the authority before PrepareLoginAsync or
 * GetCredentialsAsync, and WaitingState listens to LoginEvent for the outcome of the browser
 * login.
 */
using System;
using System.Threading.Tasks;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Module.Login.Credentials;
using TalraLio.Core;
using TalraLio.Core.IdentityProviders;

namespace TalraLio.Client.Module.Login.Worker
{
	public interface ILoginWorker: ICredentialsProvider
	{
		void Initialise(OidcIdentityProvider authority);
		Task<string> PrepareLoginAsync();
		event EventHandler<LogonResult> LoginEvent;
		void SetLoginHint(string userName, string idP);
		Task<string> PrepareLogoutAsync(string idToken = null, string postLogoutRedirectUrl = null);
		string GetLoginRedirectUri(string url);
		Task<OpenIdSettings> GetOpenIdSettings(string url);
		string GetSuccessfulLoginUri();
		IConfigEditor GetConfigEditor();
	}
}
