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
		AuthenticationRequired
	}
}
