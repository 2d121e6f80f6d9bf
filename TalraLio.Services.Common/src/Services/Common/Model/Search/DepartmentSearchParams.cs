/*
 * Builds paged department search parameters. The predicate reaches the base only if it is a
 * SearchPredicate<DepartmentSearch>; anything else arrives as null.
 */
using System.Runtime.Serialization;

using TalraLio.NetCommon;

namespace TalraLio.Services.Common.Model.Search
{
    [DataContract()]
    public class DepartmentSearchParams : SearchParams<DepartmentSearch>
    {
        public DepartmentSearchParams(int page, int pageSize, ISearchPredicate<DepartmentSearch> predicate = null) 
        : base(page, pageSize, predicate as SearchPredicate<DepartmentSearch>) { }
    }
}
