using System;
using System.Collections.Generic;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Extensions;

namespace TalraLio.Client.API.Synchronisation
{
    /// <summary>
    /// The public surface of <see cref="ContentFilter"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface IContentFilter
    {
        void Filter(SyncContent content);
    }
}
