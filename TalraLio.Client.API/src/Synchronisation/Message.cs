/*
 * Queue entry for the asynchronous processor. Id is set only for responses, and Type decides which
 * handler receives Content.
 */
namespace TalraLio.Client.API.Synchronisation
{
    internal class Message
    {
        public long Id { get; set; }
        public string Content { get; set; }
        public MessageType Type { get; set; }
    }
}
