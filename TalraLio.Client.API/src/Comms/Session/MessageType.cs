/*
 * Kinds of session message, with Unknown as the zero default.
 */
namespace TalraLio.Client.API.Comms.Session
{
    internal enum MessageType
    {
        Unknown       = 0,
        Generic       = 1,
        Logon         = 2,
        Resync        = 3,
        ServerDetails = 4
    }
}
