/*
 * Fallback for when the identity provider cannot be reached: Logon initialises the worker with the
 * authority and asks it for saved credentials from an earlier logon.
 */
using System;
using TalraLio.Client.API;
using TalraLio.Client.Module.Login.Worker;
using TalraLio.Core;

namespace TalraLio.Client.Module.Login.States
{
	internal class OfflineState : LoginState
	{
		private readonly ILoginWorker _worker;

		public OfflineState(ILoginContext context, ILoginWorker worker)
			: base(context)
		{
			_worker = worker ?? throw new ArgumentNullException(nameof(worker));
		}

		public override StateType GetState()
		{
			return StateType.Offline;
		}

		public override async void Logon()
		{
			try
			{
				_worker.Initialise(_context.Authority);

				var credentials = await _worker.GetCredentialsAsync();
				// Saved credentials lead to LoggedIn; without them there is nothing to fall back
				// on, so the error becomes IdentityServerOffline.
				if (credentials != null)
				{
					_context.ChangeState(new LoggedInState(_context, credentials));
				}
				else
				{
					_logger.Error("OpenId logon failed: Identity server offline and no credentials available");
					_context.ChangeState(new ErrorState(_context, ErrorCode.IdentityServerOffline));
				}
			}
			catch (Exception e)
			{
				// Any exception from Initialise or the credential lookup ends in FailedToLogon;
				// catching it here matters because an async void method would otherwise rethrow it
				// on the synchronization context.
				_logger.Error(e, $"OpenId logon failed: Error encountered during authentication process");
				_context.ChangeState(new ErrorState(_context, ErrorCode.FailedToLogon));
			}
		}
	}
}
