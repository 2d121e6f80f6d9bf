/*
 * Extends the REST query builder with an overload that builds filter parameters from optional
 * author, work type and form ids.
 */
using TalraLio.Rest.Client.Tasks.Queries;
using TalraLio.Module.Tasks.Search.Rest;
using System;

namespace TalraLio.Module.Tasks.Search
{
    public interface IFormTemplateSearchPredicateBuilder<out TFilterParams> : ISearchPredicateBuilder<TFilterParams>
        where TFilterParams : FilteredQueryParameters
    {
        TFilterParams Build(Guid? authorId, Guid? workTypeId, Guid? formId);
    }
}
