/*
 * Creates a search predicate builder for a search type and its matching parameters type.
 */
using TalraLio.Services.Common.Model.Search;

namespace TalraLio.Module.Tasks.Search
{
    public interface IPredicateBuilderFactory
    {
        ISearchPredicateBuilder<TSearch, TSearchParams> Create<TSearch, TSearchParams>()
            where TSearchParams : SearchParams<TSearch>;
    }
}
