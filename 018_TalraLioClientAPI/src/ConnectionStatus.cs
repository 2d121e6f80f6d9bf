namespace TalraLio.Client.API
{
	/// <summary>
	/// Overall link state reported to telemetry and to ConnectionStatusChanged.
	/// </summary>
	public enum ConnectionStatus
	{
		Connected,
		Disconnected
	}
}
