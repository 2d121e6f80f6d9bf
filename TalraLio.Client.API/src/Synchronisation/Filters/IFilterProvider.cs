using System.Collections.Generic;
using TalraLio.Client.API.Synchronisation.Helpers;

namespace TalraLio.Client.API.Synchronisation.Filters
{
    /// <summary>
    /// The public surface of <see cref="FilterProvider"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface IFilterProvider
    {
        IList<IContentFilter> GetFilters();
    }
}
