namespace TalraLio.Services.Common.ServiceModel
{
    /// <summary>
    /// UserName is the zero value, so an unset type reads as UserName.
    /// </summary>
    public enum AuthenticationType
    {
        UserName,
        ActiveDirectory,
        Certificate,
        UserNameActiveDirectory,
        TokenExchange,

        // Names the service factory (063) and the client API (018) use: the first three are the
        // same values as above, under the names of the issuer addresses they select.
        UsernameAndPassword = UserName,
        ActiveDirectoryUsername = UserNameActiveDirectory,
        BearerToken = TokenExchange,
        None,
        Kerberos,
        FullTrust,
        TransportWithMessageCredential,
        MutualCertificate,
        WCFSTS
    }
}
