/*
 * Holds paging and ordering options that Refit sends as the $skip, $limit and $orderby query
 * parameters. It can also build the same pairs as a string dictionary, which subclasses extend.
 */
using System.Collections.Generic;
using Refit;

namespace TalraLio.Rest.Client.Org.Queries
{
    public class PagedQueryParameter
    {
        [Query]
        [AliasAs("$skip")]
        public int? Skip { get; set; }

        [Query]
        [AliasAs("$limit")]
        public int? Limit { get; set; }

        [Query]
        [AliasAs("$orderby")]
        public string OrderBy { get; set; }

        internal virtual Dictionary<string, string> GetQueryParameters()
        {
            var parameters = new Dictionary<string, string>();

            // The outer check only saves work, because each inner test repeats it. An object with
            // nothing set returns an empty dictionary, never null.
            if (Skip.HasValue || Limit.HasValue || !string.IsNullOrWhiteSpace(OrderBy))
            {
                if (Skip.HasValue)
                {
                    // For example, Skip = 20 and Limit = 10 with a blank OrderBy give {"$skip":
                    // "20", "$limit": "10"}.
                    parameters.Add("$skip", Skip.Value.ToString());
                }
                if (Limit.HasValue)
                {
                    parameters.Add("$limit", Limit.Value.ToString());
                }
                if (!string.IsNullOrWhiteSpace(OrderBy))
                {
                    parameters.Add("$orderby", OrderBy);
                }
            }

            return parameters;
        }
    }

}
