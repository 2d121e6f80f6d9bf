namespace TalraLio.Client.API.Comms.Session.States
{
    /// <summary>
    /// Lifecycle states of the client session with the server.
    /// </summary>
    public enum State
    {
        /// <summary>
        /// Zero is the default, so a new session starts as Inactive.
        /// </summary>
        Inactive           = 0,
        Connected          = 1,
        Authenticated      = 2,
        Active             = 3,
        Disconnected       = 4,
        Reconnecting       = 5,
        Offline            = 6,
        RequireCredentials = 7,
        LogOut             = 8,
        CompatibilityCheck = 9,
        /// <summary>The name callers use for a logged-in, active session (066).</summary>
        LoggedIn           = Active,
        // 010 LoginViewModel / 051 StatusBarViewModel: transitional states shown while a session connects,
        // authenticates, resynchronises its cache or goes offline.
        Connecting         = 10,
        Authenticating     = 11,
        Resynchronised     = 12,
        Offlining          = 13,
        // 017 ExportManager/TaskRecordingProvider, 041, 029 CancelSplitTaskHelper/TaskPreviewHelper: the
        // session is up and reaching the server (the Active state under the names they read).
        Online             = Active,
        InCall             = Active,
        Open               = Active,
        Live               = Active,
        // 041 BundleScheduler (bundled notifications wait until the session is ready for work: Active) and
        // StatusViewModelFactory (a partial connection still reaches the users service).
        ReadyForWork       = Active,
        PartialConnection  = 14,
        // 051 StatusBarViewModel: the compatibility test shown as connecting, a connection lost while
        // recovery runs, a session stopped until credentials are entered again, and a session
        // going down; 006 AttachmentsModule: the user chose to work offline.
        Test               = CompatibilityCheck,
        ConnectionLost     = 15,
        Aborted            = RequireCredentials,
        Disconnecting      = 16,
        ManualOffline      = Offline,
        // 035 PebbleWindowViewModel: the two states it shows as online, a session that is fully up and
        // one updating its cache from the server.
        StatusCurrentAndCertified = Active,
        UpdateCacheFromServer = Resynchronised,
        RequireAuthentication = RequireCredentials
    }
}
