/*
 * Combines several content filters into one: the constructor fetches the filter list from a
 * provider once, and each Filter call then runs every filter over the same SyncContent in list
 * order.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Extensions;

namespace TalraLio.Client.API.Synchronisation.Filters
{
    internal class ContentFilter : IContentFilter
    {
        private readonly IList<IContentFilter> _contentFilters;

        public ContentFilter(IFilterProvider filterProvider)
        {
            if (filterProvider is null)
            {
                throw new ArgumentNullException(nameof(filterProvider));
            }

            // The list is fetched only here, so any filter that keeps state keeps it for the life
            // of this object.
            _contentFilters = filterProvider.GetFilters();
        }

        public void Filter(SyncContent content)
        {
            // A null content is skipped without error, so the inner filters never receive null.
            if (content != null)
            {
                _contentFilters.ForEach(x => x.Filter(content));
            }
        }
    }
}
