/*
 * Paged search parameters over TaskSessionSearch rows. Any predicate that is not a SearchPredicate
 * becomes null through the as cast, and the base class then substitutes an empty one.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search
{
    [DataContract]
    public class TaskSessionSearchParams : SearchParams<TaskSessionSearch>
    {
        public TaskSessionSearchParams(int page, int pageSize,
            ISearchPredicate<TaskSessionSearch> predicate = null) :
                base(page, pageSize, predicate as SearchPredicate<TaskSessionSearch>)
        {
        }
    }
}
