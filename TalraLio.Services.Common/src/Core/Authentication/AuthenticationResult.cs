namespace TalraLio.Core.Authentication
{
    /// <summary>
    /// A standard enumeration of possible authentication results independent of
    /// Windows or TalraLio based authentication
    /// </summary>
    public enum AuthenticationResult
    {
        /// <summary>
        /// Success is 0; the other results are implicit values counted up from it, so insert new
        /// ones only at the end.
        /// </summary>
        Success = 0,

        Rejected,

        AccountLocked,

        AccountLockedOffline,

        ChangePassword,

        Offline,

        CouldNotConnectToDatabase,

        SynchronisationFailed,

        SiteIdCouldNotBeRetrieved,

        ApplicationNotLicensed,

        ApplicationVersionNotSupported,

        ClientSecurityError,

        ServerSecurityError,

        RemoteServerUntrusted,

        InvalidSecurityToken,

        InvalidADAccount,

        DatabaseInUse,

        AccountDisabled,

        PasswordExpired,

        // Results the client API (018) and the login module (010) name. New results first (they
        // count on from PasswordExpired), then other names for results above.
        CouldNotRetrieveUserData,
        DuplicateLogin,
        FailedToConnectToSecurityBroker,
        FailedToConnectToServices,
        FailedToConnectToSqlSession,
        LockFileFailure,
        NoSecurePolicy,
        NotAuthorised,
        RegisterResyncFailed,
        STSAuthenticationFailure,
        ServerPasswordChange,
        ServiceRestartRequired,
        SessionNotStarted,
        SiteDetailsRetrievalFailed,
        TooManyUsers,
        Unauthorised,
        UserBlocked,

        Succeeded = Success,
        CredentialsRejected = Rejected,
        InvalidCredentials = Rejected,
        InvalidLogin = Rejected,
        Locked = AccountLocked,
        ChangeCredentials = ChangePassword,
        PasswordChangeRequired = ChangePassword,
        ClientNotLicensed = ApplicationNotLicensed,
        // 018 throws NotSupported from the compatibility check and Session looks for
        // InvalidClientVersion there: both are the version rejection.
        NotSupported = ApplicationVersionNotSupported,
        InvalidClientVersion = ApplicationVersionNotSupported,
        STSInvalidSecurityToken = InvalidSecurityToken,
        // A TLS trust failure when starting the session.
        CertificateProblem = RemoteServerUntrusted
    }
}
