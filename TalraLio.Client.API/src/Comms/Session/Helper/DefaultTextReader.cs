namespace TalraLio.Client.API.Comms.Session.Helper
{

    /// <summary>
    /// text reader for when the reader is not reading an attribute, or in between attributes.
    /// </summary>
    internal class DefaultTextReader : TextReaderBase
    {
    }
}
