/*
 * Host that the login states act on: through it they log on, switch state, report errors and reach
 * the authority, the logger and the TaskScheduler, while StateChanged announces each new
 * StateType.
 */
using System;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Core;
using TalraLio.Core.Credentials;
using TalraLio.Core.IdentityProviders;

namespace TalraLio.Client.Module.Login.States
{
	public interface ILoginContext
	{
		void Logon(string url);
		void Logon(ICredentials credentials);
		void OidcLogonComplete();

		void ChangeState(ILoginState state);
		void HandleError(ErrorCode errorCode);

		OidcIdentityProvider Authority { get; }
		StateType CurrentState { get; }
		ILoggerService Logger { get; }

		event Action<StateType> StateChanged;

		TaskScheduler TaskScheduler { get; }
	}
}
