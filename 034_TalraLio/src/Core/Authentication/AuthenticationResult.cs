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

        PasswordExpired
    }
}
