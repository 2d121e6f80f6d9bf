/*
 * Accumulates a search condition and an ordering for rows of type T, and it is the object returned
 * at each step of a fluent chain. Bool lambdas pass through a fresh PredicateVisitor and are
 * joined onto Expression with And or Or. The member and field-name overloads instead return a
 * PartialSearch, which later calls Complete to join its comparison with the stored operator.
 * Joining is left-associative: a, then And b, then Or c gives ((a And b) Or c). Methods that
 * finish a condition or add ordering change and return this instance rather than a copy.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using TalraLio.Services.Common.Model.Search.Expressions;

namespace TalraLio.Services.Common.Model.Search
{
    /// <summary>
    /// Defines a search predicate that is reliable. I.e. "x, ==, y" has been fully defined, and will generate a valid SQL query.
    /// </summary>
    [DataContract]
    public class SearchPredicate<T> : ISearchPredicate<T>, IOrderBy<T>
    {
        /// <summary>
        /// Null on an empty predicate until the first condition arrives; outside code changes it
        /// only through And, Or and Complete.
        /// </summary>
        [DataMember]
        public ComplexExpression Expression { get; private set; }

        [DataMember]
        public Ordering Ordering { get; set; }

        public SearchPredicate()
        {
            Ordering = new Ordering();
        }

        /// <summary>
        /// Rejects null, so only the parameterless constructor yields an empty predicate.
        /// </summary>
        public SearchPredicate(ComplexExpression expression)
        {
            Expression = expression ?? throw new ArgumentNullException("expression");
            Ordering = new Ordering();
        }
        
        public ISearchPredicate<T> And(Expression<Func<T, bool>> predicate)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            // Each call uses a new visitor because a visitor's state covers one lambda only.
            var visitor = new PredicateVisitor();
            visitor.Visit(predicate);

            var right = visitor.GetExpression() as ComplexExpression;
            // The first condition becomes Expression directly and later ones wrap it. For example,
            // adding x.A == 1 and then x.B == 2 gives (A == 1) And (B == 2).
            Expression = Expression == null ? right : new LogicalExpression(Expression, LogicalOperator.And, right);
            return this;
        }

        public ISearchPredicate<T> Or(Expression<Func<T, bool>> predicate)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            var visitor = new PredicateVisitor();
            visitor.Visit(predicate);

            var right = visitor.GetExpression() as ComplexExpression;
            Expression = Expression == null ? right : new LogicalExpression(Expression, LogicalOperator.Or, right);
            return this;
        }

        /// <summary>
        /// Only the column is taken from the lambda. The comparison comes from the call made on the
        /// returned PartialSearch, and this predicate stays unchanged until that call.
        /// </summary>
        public IMemberSearch<T, TObject> And<TObject>(Expression<Func<T, TObject>> predicate)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }
            var visitor = new PredicateVisitor();
            visitor.Visit(predicate);
            return new PartialSearch<T, TObject>(this, LogicalOperator.And, visitor.GetColumnExpression());
        }

        public IMemberSearch<T, TObject> Or<TObject>(Expression<Func<T, TObject>> predicate)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }
            var visitor = new PredicateVisitor();
            visitor.Visit(predicate);
            return new PartialSearch<T, TObject>(this, LogicalOperator.Or, visitor.GetColumnExpression());
        }

        /// <summary>
        /// Collection-member form: TObject is the element type, so Contains and IsAnyOf take
        /// elements.
        /// </summary>
        public IMemberSearch<T, TObject> And<TObject>(Expression<Func<T, IEnumerable<TObject>>> predicate)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }
            var visitor = new PredicateVisitor();
            visitor.Visit(predicate);
            return new PartialSearch<T, TObject>(this, LogicalOperator.And, visitor.GetColumnExpression());
        }

        public IMemberSearch<T, TObject> Or<TObject>(Expression<Func<T, IEnumerable<TObject>>> predicate)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }
            var visitor = new PredicateVisitor();
            visitor.Visit(predicate);
            return new PartialSearch<T, TObject>(this, LogicalOperator.Or, visitor.GetColumnExpression());
        }

        /// <summary>
        /// The field name is used verbatim as the column, and the returned partial search compares
        /// against strings; a blank name throws.
        /// </summary>
        public ISearchExtensions<T> And(string fieldName)
        {
            if (string.IsNullOrWhiteSpace(fieldName))
            {
                throw new ArgumentNullException("fieldName");
            }
            return new PartialSearch<T, string>(this, LogicalOperator.And, new ColumnExpression(fieldName));
        }

        public ISearchExtensions<T> Or(string fieldName)
        {
            if (string.IsNullOrWhiteSpace(fieldName))
            {
                throw new ArgumentNullException("fieldName");
            }
            return new PartialSearch<T, string>(this, LogicalOperator.Or, new ColumnExpression(fieldName));
        }

        /// <summary>
        /// Called by PartialSearch once its comparison is built. With no earlier expression the
        /// stored operator is ignored, so a chain started by Search&lt;T&gt;.Where(fieldName),
        /// whose operator is LogicalOperator.None, stands alone.
        /// </summary>
        internal ISearchPredicate<T> Complete<TObject>(PartialSearch<T, TObject> partialSearch)
        {
            if (Expression != null)
            {
                Expression = new LogicalExpression(Expression, partialSearch.Operator, partialSearch.Expression);
            }
            else
            {
                Expression = partialSearch.Expression;
            }

            return this;
        }

        public IOrderBy<T> OrderBy<TResult>(Expression<Func<T, TResult>> expression)
        {
            // Bool expansion is off, so x => x.IsDefault gives the bare column rather than a
            // comparison with true.
            var visitor = new PredicateVisitor(expandBoolMemberExpressions: false);
            visitor.Visit(expression);
            Ordering.Add(new OrderByExpression(visitor.GetExpression(), SortDirection.Ascending));
            return this;
        }
        public IOrderBy<T> OrderByDescending<TResult>(Expression<Func<T, TResult>> expression)
        {
            var visitor = new PredicateVisitor(expandBoolMemberExpressions: false);
            visitor.Visit(expression);
            Ordering.Add(new OrderByExpression(visitor.GetExpression(), SortDirection.Descending));
            return this;
        }
        /// <summary>
        /// Appended after earlier entries, so sort precedence follows the order of the calls.
        /// </summary>
        public IOrderBy<T> ThenBy<TResult>(Expression<Func<T, TResult>> expression)
        {
            var visitor = new PredicateVisitor(expandBoolMemberExpressions: false);
            visitor.Visit(expression);
            Ordering.Add(new ThenByExpression(visitor.GetExpression(), SortDirection.Ascending));
            return this;
        }
        public IOrderBy<T> ThenByDescending<TResult>(Expression<Func<T, TResult>> expression)
        {
            var visitor = new PredicateVisitor(expandBoolMemberExpressions: false);
            visitor.Visit(expression);
            Ordering.Add(new ThenByExpression(visitor.GetExpression(), SortDirection.Descending));
            return this;
        }

        /// <summary>
        /// The condition text is followed directly by the ordering text; an empty predicate gives
        /// just the ordering text.
        /// </summary>
        public override string ToString()
        {
            return $"{(Expression == null ? "" : Expression.ToString())}{Ordering}";
        }
    }
}
