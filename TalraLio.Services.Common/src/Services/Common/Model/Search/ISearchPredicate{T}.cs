/*
 * Fluent search builder over T: And and Or add conditions and return the next step of the chain,
 * and OrderBy starts the sort keys.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace TalraLio.Services.Common.Model.Search
{
    public interface ISearchPredicate<T> : ISearchPredicate
    {
        ISearchPredicate<T> And(Expression<Func<T, bool>> predicate);
        ISearchPredicate<T> Or(Expression<Func<T, bool>> predicate);

        /// <summary>
        /// A string field name leads to IsMappedTo, while the generic overloads below lead to
        /// Contains or IsAnyOf.
        /// </summary>
        ISearchExtensions<T> And(String fieldName);
        ISearchExtensions<T> Or(String fieldName);

        IMemberSearch<T, TObject> And<TObject>(Expression<Func<T, IEnumerable<TObject>>> predicate);
        IMemberSearch<T, TObject> Or<TObject>(Expression<Func<T, IEnumerable<TObject>>> predicate);

        /// <summary>
        /// A bool lambda binds to the non-generic And or Or above, since C# prefers the non-generic
        /// method when the parameter types tie.
        /// </summary>
        IMemberSearch<T, TObject> And<TObject>(Expression<Func<T, TObject>> predicate);
        IMemberSearch<T, TObject> Or<TObject>(Expression<Func<T, TObject>> predicate);

        IOrderBy<T> OrderBy<TResult>(Expression<Func<T, TResult>> expression);
        IOrderBy<T> OrderByDescending<TResult>(Expression<Func<T, TResult>> expression);
    }
}
