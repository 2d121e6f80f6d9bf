/*
 * Secondary sort keys chained after OrderBy; each ThenBy call returns the same interface, so
 * further keys can be added.
 */
using System;
using System.Linq.Expressions;

namespace TalraLio.Services.Common.Model.Search
{
    public interface IOrderBy<T>
    {
        IOrderBy<T> ThenBy<TResult>(Expression<Func<T, TResult>> expression);
        IOrderBy<T> ThenByDescending<TResult>(Expression<Func<T, TResult>> expression);
    }
}
