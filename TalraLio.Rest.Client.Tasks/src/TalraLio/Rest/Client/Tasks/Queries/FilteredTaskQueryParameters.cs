/*
 * Extends the filtered, paged user query with an optional includeArchived flag sent by Refit.
 */
using Refit;

namespace TalraLio.Rest.Client.Tasks.Queries
{
    public class FilteredTaskQueryParameters : FilteredQueryParameters
    {
        [Query]
        [AliasAs("includeArchived")]
        public bool? IncludeArchived { get; set; }
    }
}
