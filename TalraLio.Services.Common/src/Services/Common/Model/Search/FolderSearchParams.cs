/*
 * Paged search parameters over FolderSearch rows. Any predicate that is not a SearchPredicate
 * becomes null through the as cast, and the base class then substitutes an empty one.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search
{
    [DataContract]
    public class FolderSearchParams : SearchParams<FolderSearch>
    {
        public FolderSearchParams(int page, int pageSize, 
            ISearchPredicate<FolderSearch> predicate = null) :
                base(page, pageSize, predicate as SearchPredicate<FolderSearch>)
        {
        }       
    }
}
