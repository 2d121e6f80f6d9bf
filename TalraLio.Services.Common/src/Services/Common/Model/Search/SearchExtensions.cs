using System;
using System.Linq.Expressions;

namespace TalraLio.Services.Common.Model.Search
{
    /// <summary>
    /// Helpers that extend an existing predicate, or start one when the current predicate is null.
    /// </summary>
    public static class SearchExtensions
    {
        /// <summary>
        /// If a predicate has already been defined, calls "and" with the new predicate, else, starts a new predicate.
        /// </summary>
        public static ISearchPredicate<T> Where<T>(this ISearchPredicate<T> current,
            Expression<Func<T,bool>> predicate)
        {
            // An existing predicate is changed in place through And. A new one comes from
            // Search<T>.
            return current != null ? current.And(predicate) : Search<T>.Where(predicate);
        }

        /// <summary>
        /// Provides a clean way to extend a seach predicate if it exists, but to start a new one if it does not.
        /// </summary>
        public static IMemberSearch<T, TObject> Where<T, TObject>(this ISearchPredicate<T> current,
            Expression<Func<T, TObject>> predicate)
        {
            // Returns a partial search that must still be finished, for example with IsAnyOf, to
            // take effect.
            return current != null ? current.And(predicate) : Search<T>.Where(predicate);
        }
    }
}
