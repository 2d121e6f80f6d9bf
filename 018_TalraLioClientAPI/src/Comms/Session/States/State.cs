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
        LoggedIn           = Active
    }
}
