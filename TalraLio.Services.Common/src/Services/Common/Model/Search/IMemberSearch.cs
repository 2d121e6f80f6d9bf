/*
 * Completes a member condition with Contains or IsAnyOf, returning the predicate for further
 * chaining; TObject is contravariant, so a searcher over a base type also serves a derived type.
 */
using System.Collections.Generic;

namespace TalraLio.Services.Common.Model.Search
{
    public interface IMemberSearch<TSearch, in TObject> : ISearchPredicate
    {
        ISearchPredicate<TSearch> Contains(TObject value);
        ISearchPredicate<TSearch> IsAnyOf(params TObject[] values);
        ISearchPredicate<TSearch> IsAnyOf(IEnumerable<TObject> values);
    }
}
