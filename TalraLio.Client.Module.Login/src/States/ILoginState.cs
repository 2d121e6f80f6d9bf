/*
 * One login state: entered, exited, asked to log on, and able to report its type.
 */
namespace TalraLio.Client.Module.Login.States
{
	public interface ILoginState
	{
		void Logon();
		void EnterState();
		void ExitState();

		StateType GetState();
	}
}
