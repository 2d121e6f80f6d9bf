/*
 * First step of the login state machine: Logon fetches the OpenID settings for the context's
 * authority URL, stores them on the provider, and moves to Online, or to Offline when fetching
 * fails. The work is queued on the context's TaskScheduler instead of running on the caller's
 * thread, and the caller learns the outcome only through the state change.
 */
using System;
using System.Threading.Tasks;
using TalraLio.Client.Module.Login.Worker;
using TalraLio.Client.Oidc;
using TalraLio.Core;
using TalraLio.Core.IdentityProviders;

namespace TalraLio.Client.Module.Login.States
{
	internal class ConnectingState : LoginState
	{
		private readonly ILoginWorker _worker;

		public ConnectingState(ILoginContext context, ILoginWorker worker)
			: base(context)
		{
			_worker = worker; 
		}

		public override StateType GetState()
		{
			return StateType.Connecting;
		}

		public override void Logon()
		{
			var task = new Task(async () =>
			{
				try
				{
					OidcIdentityProvider provider = _context.Authority;
					OpenIdSettings settings = await _worker.GetOpenIdSettings(_context.Authority.Url);
					provider.Settings = settings;
					_context.ChangeState(new OnlineState(_context, _worker));
				}
				catch (Exception)
				{
					// Any failure to fetch the settings, ServiceUnavailableException included, leads
					// to Offline, so the exception does not escape the async lambda.
					_context.ChangeState(new OfflineState(_context, _worker));
				}
			});
			task.Start(_context.TaskScheduler);
		}
	}
}
