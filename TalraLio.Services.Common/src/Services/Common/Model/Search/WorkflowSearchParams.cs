/*
 * Paged search over workflows. The second constructor requests page 1 with a page size of 1, and a
 * missing or non-SearchPredicate predicate becomes an empty one.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search
{
    [DataContract]
    public class WorkflowSearchParams : SearchParams<WorkflowSearch>
    {
        public WorkflowSearchParams(int page, int pageSize, ISearchPredicate<WorkflowSearch> predicate = null) : base(page, pageSize, predicate as SearchPredicate<WorkflowSearch>)
        {
        }

        public WorkflowSearchParams(ISearchPredicate<WorkflowSearch> predicate = null) : base(1, 1, predicate as SearchPredicate<WorkflowSearch>)
        {
        }
    }
}
