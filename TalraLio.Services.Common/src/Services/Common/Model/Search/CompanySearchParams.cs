/*
 * Builds paged company search parameters. The predicate reaches the base only if it is a
 * SearchPredicate<CompanySearch>; otherwise the base gets null.
 */
using System.Runtime.Serialization;

using TalraLio.NetCommon;

namespace TalraLio.Services.Common.Model.Search
{
    [DataContract()]
    public class CompanySearchParams : SearchParams<CompanySearch>
    {
        public CompanySearchParams(int page, int pageSize, ISearchPredicate<CompanySearch> predicate = null) 
        : base(page, pageSize, predicate as SearchPredicate<CompanySearch>) { }
    }
}
