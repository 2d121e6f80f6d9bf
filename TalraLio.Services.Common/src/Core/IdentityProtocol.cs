namespace TalraLio.Core
{
    /// <summary>
    /// Values are implicit from 0, so member order matters.
    /// </summary>
    public enum IdentityProtocol
    {
        OpenIdConnect,
        WSTrust,

        // The name the login module (010) gives its OIDC identity server.
        IdentityServer = OpenIdConnect
    }
}
