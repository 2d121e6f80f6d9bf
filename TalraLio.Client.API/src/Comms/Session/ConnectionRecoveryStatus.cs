namespace TalraLio.Client.API.Comms.Session
{
	/// <summary>
	/// Steps of connection recovery, from loss through retry to needing fresh credentials.
	/// </summary>
	public enum ConnectionRecoveryStatus
	{
		None,
		Disconnected,
		Reconnecting,
		Waiting,
		Connecting,
		AuthenticationRequired,
		// 051 StatusBarViewModel: no recovery in progress (its starting value), waiting for the next
		// attempt, no network to try on, recovery stopped, and recovery giving up.
		Connected = None,
		WaitingToReconnect = Waiting,
		NoNetwork = Disconnected,
		Aborted = 6,
		Abandoning = 7
	}
}
