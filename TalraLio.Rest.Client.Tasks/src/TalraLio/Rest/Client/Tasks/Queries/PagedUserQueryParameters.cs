/*
 * Adds an optional user id to the paged query, both as the Refit userid query value and in the
 * GetQueryParameters dictionary.
 */
using System;
using System.Collections.Generic;
using Refit;

namespace TalraLio.Rest.Client.Tasks.Queries
{
    public class PagedUserQueryParameters : PagedQueryParameters
    {
        [Query]
        [AliasAs("userid")]
        public Guid? UserId { get; set; }

        internal override Dictionary<string, string> GetQueryParameters()
        {
            var queryParameters = base.GetQueryParameters();

            // When UserId is null, the userid key is left out.
            if (UserId.HasValue)
            {
                queryParameters.Add("userid", UserId.ToString());
            }

            return queryParameters;
        }
    }
}
