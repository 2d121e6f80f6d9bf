/*
 * Walks one LINQ lambda and reduces it to the search model's own expression tree. The first
 * property reached becomes the column, a single comparison node sets the operator, and a constant,
 * captured variable, static member or parameterless method call supplies the value. Not operators
 * are tracked in _invertedExpressions, so the comparison beneath them is flipped rather than kept
 * as its own node. State builds up across the walk, so each instance serves one lambda: call Visit
 * first, then read GetExpression or GetColumnExpression. Anything beyond a single
 * member-versus-value test, such as && or ||, raises NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using TalraLio.Services.Common.Model.Search.Expressions;
using BinaryExpression = System.Linq.Expressions.BinaryExpression;
using ConstantExpression = TalraLio.Services.Common.Model.Search.Expressions.ConstantExpression;
using Expression = System.Linq.Expressions.Expression;

namespace TalraLio.Services.Common.Model.Search
{
    public class PredicateVisitor : ExpressionVisitor
    {
        /// <summary>
        /// Set once per walk; VisitBinary refuses a second comparison node.
        /// </summary>
        private Comparison? _comparison;
        private ColumnExpression _column;
        private ConstantExpression _value;
        /// <summary>
        /// When true, a bare bool property such as x =&gt; x.IsDefault is read as IsDefault equal
        /// to true. The ordering methods of SearchPredicate turn this off so they keep just the
        /// column.
        /// </summary>
        private bool _expandBoolMemberExpressions;
        /// <summary>
        /// Operands of Not nodes. ResolveComparison removes the entry for the node it resolves, so
        /// each mark flips at most one comparison.
        /// </summary>
        private readonly HashSet<Expression> _invertedExpressions = new HashSet<Expression>();


        public PredicateVisitor(bool expandBoolMemberExpressions = true)
        {
            _expandBoolMemberExpressions = expandBoolMemberExpressions;
        }

        protected override Expression VisitBinary(BinaryExpression node)
        {
            if (_comparison.HasValue)
            {
                throw new NotSupportedException("Only one comparison operator can be used in a predicate");
            }

            // The column must be a plain member access on the left. A reversed test like 5 == x.A,
            // or a left side wrapped in a conversion, is rejected.
            if (node.Left.NodeType != ExpressionType.MemberAccess)
            {
                throw new NotSupportedException();
            }

            // The comparison is resolved before the children are visited. VisitMember on the left
            // side therefore sees it already set and skips the bool expansion.
            _comparison = ResolveComparison(node);
            return base.VisitBinary(node);
        }
        protected override Expression VisitMember(MemberExpression node)
        {
            // Only the first property seen becomes the column; properties met later, such as one
            // read off a captured object on the right, are treated as values.
            if (_column == null && node.Member.MemberType == MemberTypes.Property)
            {
                _column = new ColumnExpression(node.Member.Name);
                
                // Example: x => x.IsDefault has no comparison node, so it becomes IsDefault
                // EqualTo true, or NotEqualTo true when wrapped in Not.
                if (!_comparison.HasValue && _expandBoolMemberExpressions && node.Type == typeof(bool))
                {
                    _comparison = ResolveComparison(node);
                    _value = ConstantExpression.Resolve(true);
                }
            }

            // A member with no target is static; its value is read at once and the walk stops
            // here.
            if (node.Expression == null)
            {
                var constant = GetMemberConstant(node);
                _value = GetValueExpression(constant.Value);
                return constant;
            }

            // A member read off a constant (a captured closure) or off another member chain is
            // evaluated now, and its children are not visited. It is typed by the declared member
            // type, so a null captured value still carries a type.
            if (node.Expression.NodeType == ExpressionType.Constant || node.Expression.NodeType == ExpressionType.MemberAccess)
            {
                var constant = GetMemberConstant(node);
                _value = GetValueExpression(constant.Value, constant.Type);
                return constant;
            }
            // Reached when the target is the lambda parameter, as it is for the column itself.
            return base.VisitMember(node);
        }
        protected override Expression VisitConstant(System.Linq.Expressions.ConstantExpression node)
        {
            // A constant is accepted only after a column exists and before any value is set. A
            // constant on the left, or a second value, therefore throws.
            if (_column == null || _value != null)
            {
                throw new NotSupportedException();
            }

            // Null has no runtime type, so the node's static type is passed instead of calling
            // GetType.
            if (node.Value == null)
            {
                _value = ConstantExpression.Resolve(node.Value, node.Type);
            }
            else
            {
                _value = GetValueExpression(node.Value);
            }

            return node;
        }
        protected override Expression VisitMethodCall(MethodCallExpression node)
        {
            // The call is wrapped in a parameterless lambda, compiled and run now, so it must not
            // use the lambda parameter. For example, x.Id == GetId() stores GetId()'s result. The
            // call's arguments are not visited.
            var lambda = Expression.Lambda(node);
            var @delegate = lambda.Compile();
            var value = @delegate.DynamicInvoke();
            // A null result falls back to the call's declared return type; otherwise the value's
            // runtime type is used.
            _value = value == null ? GetValueExpression(value, node.Type) : GetValueExpression(value);
            return node;
        }
        protected override Expression VisitUnary(UnaryExpression node)
        {
            if (node.NodeType == ExpressionType.Not)
            {
                if (_invertedExpressions.Contains(node))
                {
                    //If the tagged "Not" expression is hit a second time, that means 2 "Not" statements follow,
                    //which equals a non-inverted statement
                    _invertedExpressions.Remove(node);
                }
                else
                {
                    // Marks the operand so it is resolved inverted; for example, !(x.A > 5) turns
                    // the inner GreaterThan into LessThanOrEqualTo.
                    _invertedExpressions.Add(node.Operand);
                }
            }

            return base.VisitUnary(node);
        }
        /// <summary>
        /// Types the value by its runtime type, so it needs a non-null value; null cases go through
        /// the two-argument overload.
        /// </summary>
        private static ConstantExpression GetValueExpression(object constant)
        {
            return ConstantExpression.Resolve(constant, constant.GetType());
        }
        private static ConstantExpression GetValueExpression(object constant, Type type)
        {
            return ConstantExpression.Resolve(constant, type);
        }
        /// <summary>
        /// Evaluates a field or property access to its current value, recursing through TryEvaluate
        /// for the target, and wraps the result with the member's declared type.
        /// </summary>
        private static System.Linq.Expressions.ConstantExpression GetMemberConstant(MemberExpression node)
        {
            object value;
            if (node.Member.MemberType == MemberTypes.Field)
            {
                value = GetFieldValue(node);
            }
            else if (node.Member.MemberType == MemberTypes.Property)
            {
                value = GetPropertyValue(node);
            }
            else
            {
                throw new NotSupportedException();
            }

            return System.Linq.Expressions.Expression.Constant(value, node.Type);
        }
        private static object GetFieldValue(MemberExpression node)
        {
            var fieldInfo = (FieldInfo)node.Member;
            // A null target means a static field.
            var target = node.Expression == null ? null : TryEvaluate(node.Expression).Value;
            return fieldInfo.GetValue(target);
        }
        private static object GetPropertyValue(MemberExpression node)
        {
            var propertyInfo = (PropertyInfo)node.Member;
            var target = node.Expression == null ? null : TryEvaluate(node.Expression).Value;
            return propertyInfo.GetValue(target, null);
        }

        /// <summary>
        /// Only a constant or another member chain can be resolved, so evaluation works for chains
        /// rooted in a constant or a static member. A chain rooted in the lambda parameter throws.
        /// </summary>
        private static System.Linq.Expressions.ConstantExpression TryEvaluate(Expression expression)
        {
            if (expression.NodeType == ExpressionType.Constant)
            {
                return (System.Linq.Expressions.ConstantExpression)expression;
            }
            if (expression.NodeType == ExpressionType.MemberAccess)
            {
                return GetMemberConstant((MemberExpression)expression);
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Null if no property was visited.
        /// </summary>
        public ColumnExpression GetColumnExpression()
        {
            return _column;
        }

        /// <summary>
        /// Consumes any inversion mark on this node, then maps its node type to a Comparison,
        /// taking the logical opposite when inverted; for example, an inverted LessThan gives
        /// GreaterThanOrEqualTo. MemberAccess appears here only for an expanded bool member and
        /// counts as equality with true.
        /// </summary>
        private Comparison ResolveComparison(Expression expression)
        {
            bool inverted = false;
            if (_invertedExpressions.Contains(expression))
            {
                inverted = true;
                _invertedExpressions.Remove(expression);
            }

            switch (expression.NodeType)
            {
                case ExpressionType.Equal:
                case ExpressionType.MemberAccess:
                    return inverted ? Comparison.NotEqualTo : Comparison.EqualTo;
                case ExpressionType.NotEqual:
                    return inverted ? Comparison.EqualTo : Comparison.NotEqualTo;
                case ExpressionType.GreaterThan:
                    return !inverted ? Comparison.GreaterThan : Comparison.LessThanOrEqualTo;
                case ExpressionType.GreaterThanOrEqual:
                    return !inverted ? Comparison.GreaterThanOrEqualTo : Comparison.LessThan;
                case ExpressionType.LessThan:
                    return !inverted ? Comparison.LessThan : Comparison.GreaterThanOrEqualTo;
                case ExpressionType.LessThanOrEqual:
                    return !inverted ? Comparison.LessThanOrEqualTo : Comparison.GreaterThan;
                default:
                    throw new NotSupportedException(
                        $"The expression type {expression.NodeType} is not supported");
            }
        }

        /// <summary>
        /// Null when no column was found. With a comparison it builds column, comparison and value;
        /// otherwise it returns the bare column, as member and ordering lambdas need.
        /// </summary>
        public Expressions.Expression GetExpression()
        {
            if (_column == null)
            {
                return null;
            }

            return _comparison.HasValue ? new Expressions.BinaryExpression(_column, _comparison.Value, _value) : _column;
        }
    }
}
