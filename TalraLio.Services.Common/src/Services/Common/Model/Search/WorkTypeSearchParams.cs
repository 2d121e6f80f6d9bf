/*
 * Paged search over work types that can also ask for favourites to be marked. The flag is off by
 * default, set in the constructor and serialized as a data member.
 */
using System.Runtime.Serialization;
using TalraLio.Services.Common.Model.Search;

namespace TalraLio.Services.Common.Model.Search
{
    [DataContract]
    public class WorkTypeSearchParams : SearchParams<WorkTypeSearch>
    {
        public WorkTypeSearchParams(int page, int pageSize, ISearchPredicate<WorkTypeSearch> predicate = null, 
            bool markFavourites = false) : base(page, pageSize, predicate as SearchPredicate<WorkTypeSearch>)
        {
            MarkFavourites = markFavourites;
        }

        [DataMember]
        public bool MarkFavourites { get; set; }
    }
}
