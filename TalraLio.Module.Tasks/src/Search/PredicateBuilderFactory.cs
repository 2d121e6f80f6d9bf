/*
 * Picks a predicate builder for the requested search and parameter types. Only FormTemplateSearch
 * paired with FormTemplateSearchParams is supported; any other pair throws NotSupportedException.
 */
using System;
using TalraLio.Services.Common.Model.Search;


namespace TalraLio.Module.Tasks.Search
{
    /// <summary>
    /// Creates a predicate builder needed depending on the type of search wanted.
    /// </summary>
    public class PredicateBuilderFactory : IPredicateBuilderFactory
    {
        public ISearchPredicateBuilder<TSearch, TSearchParams> Create<TSearch, TSearchParams>()
            where TSearchParams : SearchParams<TSearch>
        {
            if (typeof(TSearch) == typeof(FormTemplateSearch) && typeof(TSearchParams) == typeof(FormTemplateSearchParams))
            {
                // The cast goes through object because the generic interface type cannot be
                // converted directly from the concrete builder at compile time.
                return (ISearchPredicateBuilder<TSearch, TSearchParams>) (object) new FormTemplateSearchPredicateBuilder();
            }

            throw new NotSupportedException();
        }
    }
}
