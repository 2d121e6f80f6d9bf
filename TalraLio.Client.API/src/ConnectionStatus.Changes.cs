namespace TalraLio.Client.API
{
	/// <summary>
	/// Why the connection status changed; Unknown is the default.
	/// </summary>
	public enum ConnectionStatusChangeReason
	{
		Unknown,
        PasswordChanged,
        PasswordExpired,
        // 051 StatusBarViewModel: the server no longer accepts the stored credentials (relaunch needed).
        CredentialsRejected,
        // 035 PebbleWindowViewModel: the same reasons under the names it reads.
        AuthenticationFailure = CredentialsRejected,
        OutOfDatePassword = PasswordExpired
	}

	public delegate void ConnectionStatusChangedHandler(object sender, TalraLio.Client.API.Comms.Session.ConnectionStatusChangedArgs args);

    public interface ITelemetryService : TalraLio.Client.API.Telemetry.IClient, TalraLio.Client.API.Services.Interfaces.IClientService
    {
        void SetConnectionStatus(ConnectionStatus status);
    }
}
