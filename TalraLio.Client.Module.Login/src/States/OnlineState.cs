/*
 * Logon for a reachable identity provider: the worker is initialised with the authority and builds
 * the login URL, and the machine then moves to Waiting with that URL.
 */
using System;
using TalraLio.Client.API;
using TalraLio.Client.Module.Login.Worker;

namespace TalraLio.Client.Module.Login.States
{
	internal class OnlineState : LoginState
	{
		private readonly ILoginWorker _worker;

		public OnlineState(ILoginContext context, ILoginWorker worker)
			: base(context)
		{
			_worker = worker ?? throw new ArgumentNullException(nameof(worker));
		}

		public override StateType GetState()
		{
			return StateType.Online;
		}

		public override async void Logon()
		{
			try
			{
				_worker.Initialise(_context.Authority);

				string url = await _worker.PrepareLoginAsync();
				_context.ChangeState(new WaitingState(_context, _worker, url));
			}
			catch (ApiException e)
			{
				// ApiException is caught before the general handler so that its own ErrorCode
				// reaches the Error state instead of the fallback to Offline.
				_logger.Error($"OpenId logon failed: {e.ErrorCode} {e.Message}");
				_context.ChangeState(new ErrorState(_context, e.ErrorCode));
			}
			catch (Exception e)
			{
				_logger.Error($"OpenId logon failed: {e.Message}");
				// Any other failure, an InvalidOperationException included, is treated as the
				// provider being unreachable, falling back to saved credentials.
				_context.ChangeState(new OfflineState(_context, _worker));
			}
		}
	}
}
