using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using TalraLio.Services.Common.Model.Search.Expressions;

namespace TalraLio.Services.Common.Model.Search
{
    /// <summary>
    /// Entry points that start a new predicate or ordering for record type T.
    /// </summary>
    public static class Search<T>
    {
        /// <summary>
        /// Builds a search predicate from the supplied .Net predicate, for generating queries.
        /// </summary>
        public static ISearchPredicate<T> Where(Expression<Func<T, bool>> predicate)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            // The body must be a comparison, a Not, or a bare member. Method calls such as
            // x.Name.StartsWith are rejected here.
            if (!(predicate.Body is System.Linq.Expressions.BinaryExpression || predicate.Body is UnaryExpression) && !(predicate.Body is MemberExpression))
            {
                throw new NotSupportedException("predicate");
            }

            var visitor = new PredicateVisitor();
            visitor.Visit(predicate);
            // A null expression, such as a body with no property, makes the SearchPredicate
            // constructor throw.
            return new SearchPredicate<T>(visitor.GetExpression() as ComplexExpression);
        }

        /// <summary>
        /// Builds a search predicate that can be used to call the next search predicate method against, without any previous expression.
        /// </summary>
        public static ISearchExtensions<T> Where(string fieldName)
        {
            // A blank field name is rejected before any column is built.
            if (string.IsNullOrWhiteSpace(fieldName))
            {
                throw new ArgumentException("fieldName");
            }

            // The field is taken as a string column, so the later value is typed as string.
            return new PartialSearch<T, string>(new SearchPredicate<T>(), LogicalOperator.None, new ColumnExpression(fieldName));
        }

        /// <summary>
        /// Builds a search predicate that can be used to call the next search predicate method against, without any previous expression.
        /// </summary>
        public static IMemberSearch<T, TObject> Where<TObject>(Expression<Func<T, IEnumerable<TObject>>> predicate)
        {
            // Only the column is kept from the lambda. The condition is finished later through the
            // returned partial search.
            var visitor = new PredicateVisitor();
            visitor.Visit(predicate);
            return new PartialSearch<T, TObject>(new SearchPredicate<T>(), LogicalOperator.None, visitor.GetColumnExpression());
        }

        /// <summary>
        /// Builds a search predicate that can be used to call the next search predicate method against, without any previous expression.
        /// </summary>
        public static IMemberSearch<T, TObject> Where<TObject>(Expression<Func<T, TObject>> predicate)
        {
            var visitor = new PredicateVisitor();
            visitor.Visit(predicate);
            return new PartialSearch<T, TObject>(new SearchPredicate<T>(), LogicalOperator.None, visitor.GetColumnExpression());
        }
        public static IOrderBy<T> OrderBy<TResult>(Expression<Func<T, TResult>> expression)
        {
            return OrderBy(expression, SortDirection.Ascending);
        }
        public static IOrderBy<T> OrderByDescending<TResult>(Expression<Func<T, TResult>> expression)
        {
            return OrderBy(expression, SortDirection.Descending);
        }
        /// <summary>
        /// Starts with an empty filter, so the result has ordering only. Bool members are expanded
        /// here, unlike SearchPredicate.OrderBy.
        /// </summary>
        private static IOrderBy<T> OrderBy<TResult>(Expression<Func<T, TResult>> expression, SortDirection direction)
        {
            var searchPredicate = new SearchPredicate<T>();
            var visitor = new PredicateVisitor();
            visitor.Visit(expression);
            searchPredicate.Ordering.Add(new OrderByExpression(visitor.GetExpression(), direction));
            return searchPredicate;
        }
    }
}
