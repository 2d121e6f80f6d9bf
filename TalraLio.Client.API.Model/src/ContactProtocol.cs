/*
 * Protocol for reaching a contact, with fixed explicit values from zero to two.
 */
namespace TalraLio.Client.API.Model
{
    public enum ContactProtocol
    {
        IM = 0,
        MailTo = 1,
        SIP = 2
    }
}
