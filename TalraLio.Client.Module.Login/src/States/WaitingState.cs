/*
 * Waits for the browser login to finish: Logon hands the prepared URL to the context, and the
 * worker's LoginEvent then decides between LoggedIn and Errored.
 */
using System;
using TalraLio.Client.Module.Login.Worker;
using TalraLio.Core;

namespace TalraLio.Client.Module.Login.States
{
	internal class WaitingState : LoginState
	{
		private readonly ILoginWorker _worker;
		private readonly string _url;

		public WaitingState(ILoginContext context, ILoginWorker worker, string url)
			: base(context)
		{
			_worker = worker ?? throw new ArgumentNullException(nameof(worker));
			// Null or empty URLs are rejected, because Logon passes this URL straight to the
			// context.
			if (string.IsNullOrEmpty(url))
			{
				throw new ArgumentException(nameof(url));
			}
			_url = url;
		}

		public override StateType GetState()
		{
			return StateType.Waiting;
		}

		public override void EnterState()
		{
			_worker.LoginEvent += OnLogonResponse;
		}

		public override void ExitState()
		{
			// Unsubscribing on exit stops a later LoginEvent from moving the machine on from a
			// state it has already left.
			_worker.LoginEvent -= OnLogonResponse;
		}

		public override void Logon()
		{
			_context.Logon(_url);
		}

		private void OnLogonResponse(object sender, LogonResult logonResult)
		{
			if (!logonResult.IsError)
			{
				_context.ChangeState(new LoggedInState(_context, logonResult.Credentials));
			}
			else
			{
				_logger.Error($"OpenId logon failed: {logonResult.ErrorMessage}");
				var errorCode = ErrorCode.FailedToLogon;

				// Only the exact message "Unauthorized" maps to UnAuthorized; "unauthorized" or
				// any other text gives FailedToLogon.
				if (logonResult.ErrorMessage == "Unauthorized")
				{
					errorCode = ErrorCode.UnAuthorized;
				}
				
				_context.ChangeState(new ErrorState(_context, errorCode));
			}
		}
	}
}
