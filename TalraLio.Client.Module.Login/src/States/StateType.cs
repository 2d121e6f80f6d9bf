/*
 * Kinds of login state, as reported by each state's GetState.
 */
namespace TalraLio.Client.Module.Login.States
{
	public enum StateType
	{
		Connecting,
		Online,
		Offline,
		Waiting,
		LoggedIn,
		Active,
		Errored
	}
}
