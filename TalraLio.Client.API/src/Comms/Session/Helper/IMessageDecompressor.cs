namespace TalraLio.Client.API.Comms.Session.Helper
{
    /// <summary>
    /// Decompress a compressed message.
    /// </summary>
    internal interface IMessageDecompressor
    {
        /// <summary>
        /// Takes a compressed message as a string and returns the plain text.
        /// </summary>
        string Decompress(string compressedMessage);
    }
}
