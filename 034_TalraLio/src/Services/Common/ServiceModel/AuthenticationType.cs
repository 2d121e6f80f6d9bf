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
        TokenExchange
    }
}
