/*
 * Paged search parameters over DataFieldSearch rows. Any predicate that is not a SearchPredicate
 * becomes null through the as cast, and the base class then substitutes an empty one.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search
{
    [DataContract]
    public class DataFieldSearchParams : SearchParams<DataFieldSearch>
    {
        public DataFieldSearchParams(int page, int pageSize,
            ISearchPredicate<DataFieldSearch> predicate = null) :
                base(page, pageSize, predicate as SearchPredicate<DataFieldSearch>)
        {
        }       
    }
}
