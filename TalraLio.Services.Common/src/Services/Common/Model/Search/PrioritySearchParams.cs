/*
 * Paged search parameters over PrioritySearch rows. Any predicate that is not a SearchPredicate
 * becomes null through the as cast, and the base class then substitutes an empty one.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search
{
    [DataContract]
    public class PrioritySearchParams : SearchParams<PrioritySearch>
    {
        public PrioritySearchParams(int page, int pageSize, 
            ISearchPredicate<PrioritySearch> predicate = null) :
                base(page, pageSize, predicate as SearchPredicate<PrioritySearch>)
        {
        }       
    }
}
