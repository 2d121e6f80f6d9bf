namespace TalraLio.Client.API
{
	/// <summary>
	/// Overall link state reported to telemetry and to ConnectionStatusChanged.
	/// </summary>
	public enum ConnectionStatus
	{
		Connected,
		Disconnected,
		// 029 SplitVoiceTaskHelper: the link is up.
		Online = Connected
	}
}
