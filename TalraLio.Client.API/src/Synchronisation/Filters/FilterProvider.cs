/*
 * Supplies the content filters used during sync: a folder filter and a language filter. The
 * language filter is given the session manager and language helper held here.
 */
using System.Collections.Generic;
using TalraLio.Client.API.Synchronisation.Helpers;

namespace TalraLio.Client.API.Synchronisation.Filters
{
    internal class FilterProvider : IFilterProvider
    {
        private readonly ISessionManager _sessionManager;
        private readonly ILanguageHelper _languageHelper;

        public FilterProvider(ISessionManager sessionManager, ILanguageHelper languageHelper)
        {
            _sessionManager = sessionManager;
            _languageHelper = languageHelper;
        }

        public IList<IContentFilter> GetFilters()
        {
            // Each call builds new filter instances. The folder filter comes first, and
            // ContentFilter runs the filters in this order.
            return new List<IContentFilter>
            {
                new FolderFilter(),
                new LanguageFilter(_sessionManager, _languageHelper),
            };
        }
    }
}
