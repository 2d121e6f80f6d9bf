using System;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.API.Comms.Session
{
    /// <summary>
    /// Delegate signatures for session callback events; the attributes only silence a naming
    /// warning.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal delegate void ResponseReceivedHandler(object sender, ResponseEventArgs args);
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal delegate void MessageReceivedHandler(object sender, MessageEventArgs args);
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal delegate void MessageProcessingFailedHandler(object sender, EventArgs args);
}
