/*
 * Half-built condition: it holds the owning predicate, the column, and the logical operator that
 * will join it, and then waits for one comparison call. IsMappedTo, Contains and IsAnyOf each
 * build a BinaryExpression from the column and a constant. They store it in Expression, then pass
 * this object to the predicate's Complete, which joins it onto the earlier condition and returns
 * the predicate for further chaining. Ordering reads straight through to the owning predicate.
 */
using System;
using System.Collections.Generic;
using TalraLio.Services.Common.Model.Search.Expressions;

namespace TalraLio.Services.Common.Model.Search
{
    /// <summary>
    /// Stores an incomplete search predicate that is partially developed; e.g. "x, ==" has been specified but the right hand side has not been produced yet.
    /// </summary>
    public class PartialSearch<T, TObject> : ISearchExtensions<T>, ISearchPredicate, IMemberSearch<T, TObject>
    {
        /// <summary>
        /// Holds a reference to the owning predicate, so completing this search changes that same
        /// instance.
        /// </summary>
        private readonly SearchPredicate<T> _predicate;

        public LogicalOperator Operator { get; }

        public ColumnExpression Column { get; }

        public PartialSearch(SearchPredicate<T> predicate, LogicalOperator @operator,
            ColumnExpression column)
        {
            // Null arguments are rejected up front, because Complete and every comparison method
            // rely on both the predicate and the column.
            _predicate = predicate ?? throw new ArgumentNullException("predicate");
            Column = column ?? throw new ArgumentNullException("column");
            Operator = @operator;
        }

        /// <summary>
        /// Null until a comparison method runs; Complete reads it, so it must be set before that
        /// call.
        /// </summary>
        public ComplexExpression Expression { get; private set; }

        public Ordering Ordering => _predicate.Ordering;

        public ISearchPredicate<T> IsMappedTo(string value)
        {
            // Takes a raw string whatever TObject is, wrapping it as a string constant.
            Expression = new BinaryExpression(Column, Comparison.IsMappedTo, new StringConstant(value));
            return _predicate.Complete(this);
        }

        public ISearchPredicate<T> Contains(TObject value)
        {
            var right = ConstantExpression.Resolve(value);
            Expression = new BinaryExpression(Column, Comparison.Contains, right);
            return _predicate.Complete(this);
        }

        public ISearchPredicate<T> IsAnyOf(params TObject[] values)
        {
            // The cast makes overload resolution pick the IEnumerable overload rather than
            // recursing into this one.
            return IsAnyOf((IEnumerable<TObject>)values);
        }

        public ISearchPredicate<T> IsAnyOf(IEnumerable<TObject> values)
        {
            var right = MultiConstantExpression.Resolve<TObject>(values);
            Expression = new BinaryExpression(Column, Comparison.IsAnyOf, right);

            return _predicate.Complete(this);
        }
    }
}
