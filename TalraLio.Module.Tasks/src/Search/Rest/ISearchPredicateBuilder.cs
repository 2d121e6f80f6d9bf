/*
 * Covariant builder that turns query name-value pairs into REST filter parameters derived from
 * FilteredQueryParameters.
 */
using TalraLio.Rest.Client.Tasks.Queries;
using System.Collections.Specialized;

namespace TalraLio.Module.Tasks.Search.Rest
{
    public interface ISearchPredicateBuilder<out TFilterParams> 
        where TFilterParams : FilteredQueryParameters
    {
        TFilterParams Build(NameValueCollection queryParameters);
    }
}
