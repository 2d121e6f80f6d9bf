/*
 * Adds optional $filter and $orderby query values on top of the paging and user parameters, both
 * as Refit query attributes and as keys in the dictionary built by GetQueryParameters.
 */
using System.Collections.Generic;
using Refit;

namespace TalraLio.Rest.Client.Tasks.Queries
{
    public class FilteredQueryParameters : PagedUserQueryParameters
    {
        [Query]
        [AliasAs("$filter")]
        public string Filter { get; set; }

        [Query]
        [AliasAs("$orderby")]
        public string OrderBy { get; set; }

        internal override Dictionary<string, string> GetQueryParameters()
        {
            var queryParameters = base.GetQueryParameters();

            // Null, empty or whitespace-only values are left out, so the dictionary never carries
            // a blank $filter or $orderby entry.
            if (!string.IsNullOrWhiteSpace(Filter))
            {
                queryParameters.Add("$filter", Filter);
            }

            if (!string.IsNullOrWhiteSpace(OrderBy))
            {
                queryParameters.Add("$orderby", OrderBy);
            }

            return queryParameters;
        }
    }
}
