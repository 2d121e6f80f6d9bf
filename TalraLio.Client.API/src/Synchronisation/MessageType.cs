namespace TalraLio.Client.API.Synchronisation
{
    /// <summary>
    /// What a queued <see cref="Message"/> holds: a sync message pushed by the server, or the
    /// response to a request (which carries the request's Id).
    /// </summary>
    internal enum MessageType
    {
        Message,
        Response
    }
}
