namespace TalraLio.Client.Audio.Helpers
{
    /// <summary>
    /// Comms configuration type reported by the configuration helper.
    /// </summary>
    internal enum CommsMode
    {
        Client = 0,
        TerminalServer,
        TerminalClient,
        Unknown
    }
}
