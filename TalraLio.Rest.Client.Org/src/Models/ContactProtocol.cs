namespace TalraLio.Rest.Client.Org.Models
{
    /// <summary>A way a user can be contacted.</summary>
    public enum ContactProtocol
    {
        IM,
        MailTo,
        SIP
    }
}
