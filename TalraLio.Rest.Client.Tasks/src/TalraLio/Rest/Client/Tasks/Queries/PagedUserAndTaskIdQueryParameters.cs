/*
 * Adds a non-nullable taskId, sent by Refit, to the paged user query.
 */
using System;
using Refit;

namespace TalraLio.Rest.Client.Tasks.Queries
{
    public class PagedUserAndTaskIdQueryParameters : PagedUserQueryParameters
    {
        [Query]
        [AliasAs("taskId")]
        public Guid TaskId { get; set; }
    }
}
