/*
 * Login state that only reports Active; LoginViewModel switches to it so the browser may close.
 */
namespace TalraLio.Client.Module.Login.States
{
	internal class ActiveState : LoginState
	{
		public ActiveState(ILoginContext context)
			: base(context)
		{
		}

		public override StateType GetState()
		{
			return StateType.Active;
		}
	}
}
