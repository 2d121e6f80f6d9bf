/*
 * Holds an error code and, when entered, hands it to the context's HandleError, which
 * LoginViewModel shows as a notification.
 */
using TalraLio.Core;

namespace TalraLio.Client.Module.Login.States
{
	internal class ErrorState : LoginState
	{
		private readonly ErrorCode _errorCode;

		public ErrorState(ILoginContext context, ErrorCode errorCode)
			: base(context)
		{
			_errorCode = errorCode;
		}

		public override StateType GetState()
		{
			return StateType.Errored;
		}

		public override void EnterState()
		{
			_context.HandleError(_errorCode);
		}
	}
}
