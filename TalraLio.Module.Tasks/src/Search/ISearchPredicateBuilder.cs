/*
 * Builds typed search parameters for TSearch from query name-value pairs.
 */
using TalraLio.Services.Common.Model.Search;
using System.Collections.Specialized;

namespace TalraLio.Module.Tasks.Search
{
    public interface ISearchPredicateBuilder<TSearch, TSearchParams> where TSearchParams : SearchParams<TSearch>
    {
        TSearchParams Build(NameValueCollection queryParameters);
    }
}
