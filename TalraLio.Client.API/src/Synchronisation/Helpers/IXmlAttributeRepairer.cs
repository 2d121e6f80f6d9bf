using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Synchronisation.Helpers
{
    /// <summary>
    /// The public surface of <see cref="XmlAttributeRepairer"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface IXmlAttributeRepairer
    {
        string RemoveDuplicateAttributeAt(string message, int lineNumber, int position);
    }
}
