/*
 * Queries over a search-expression tree. Contains checks whether a comparison appears along a
 * chain of LogicalExpressions; the comparison is given as a ready BinaryExpression or translated
 * from a LINQ predicate by PredicateVisitor. Find collects every constant compared to a given
 * column with a given Comparison. First returns the leftmost such constant. All matching relies on
 * the nodes' own Equals overrides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace TalraLio.Services.Common.Model.Search.Expressions
{
   public static class ComplexExpressionExtensions
   {
      public static bool Contains<T>(this Expression expression, Expression<Func<T, bool>> predicate)
      {
         // Only predicates whose body is a LINQ binary expression, such as x => x.Name == "a", are
         // translated; any other body, or a null predicate, gives false. If the visitor's result
         // is not this library's BinaryExpression, the as-cast passes null on.
         if (!(predicate?.Body is System.Linq.Expressions.BinaryExpression))
         {
            return false;
         }
         var visitor = new PredicateVisitor(true);
         visitor.Visit(predicate);
         return expression.Contains(visitor.GetExpression() as BinaryExpression);
      }

      /// <summary>
      /// Checks each LogicalExpression's Right first, then recurses down Left only. For (A op B) op
      /// C it tests C, then B, then A. A comparison buried inside a Right subtree that is itself
      /// logical is not reached.
      /// </summary>
      public static bool Contains(this Expression expression, BinaryExpression otherExpression)
      {
         var logicalExpression = expression as LogicalExpression;
         if (logicalExpression != null)
         {
            if (logicalExpression.Right.Equals(otherExpression))
            {
               return true;
            }
            return logicalExpression.Left.Contains(otherExpression);
         }

         var binaryExpression = expression as BinaryExpression;
         if (binaryExpression != null)
         {
            return binaryExpression.Equals(otherExpression);
         }

         // If we get here then it is probably a unary expression and not supported
         if (expression == null)
         {
            return false;
         }

         // Column, constant and multi-constant nodes reach this point and throw rather than return
         // false.
         throw new NotSupportedException();
      }

      /// <summary>
      /// Unlike Contains, Find descends both children of each LogicalExpression, left before right,
      /// so results come out in left-to-right order. It returns an empty array, never null, when
      /// nothing matches, including for a null expression or a lone column.
      /// </summary>
      public static ConstantExpression[] Find(this Expression expression, ColumnExpression columnExpression, Comparison comparison) 
      {
         List<ConstantExpression> expressions = new List<ConstantExpression> ();

         var logicalExpression = expression as LogicalExpression;
         if (logicalExpression != null) {
            var leftConstants = Find (logicalExpression.Left, columnExpression, comparison);
            var rightConstants = Find (logicalExpression.Right, columnExpression, comparison);

            if (leftConstants.Any()) {
               expressions.AddRange (leftConstants);
            }
            if (rightConstants.Any ()) {
               expressions.AddRange (rightConstants);
            }
         }

         var binaryExpression = expression as BinaryExpression;
         if (binaryExpression != null)
         {
            var foundColumnExpression = binaryExpression.Left as ColumnExpression;
            var foundComparison = binaryExpression.Comparison;
            // A match needs the column on the Left, an equal ColumnExpression and the same
            // Comparison. A comparison written with the column on the right is not found, and a
            // non-constant Right, such as a MultiConstantExpression, is skipped.
            if (foundColumnExpression != null && foundColumnExpression.Equals (columnExpression) && foundComparison == comparison) {
               var constant = binaryExpression.Right as ConstantExpression;
               if (constant != null) {
                  expressions.Add (constant);
               }
            }
         }

         return expressions.ToArray();
      }

      /// <summary>
      /// Depth-first, left before right, returning the first match or null. Example: if column Id
      /// is compared with 1 in the left subtree and with 2 on the right using the same Comparison,
      /// the constant 1 is returned.
      /// </summary>
      public static ConstantExpression First(this Expression expression, ColumnExpression columnExpression, Comparison comparison)
      {
         var logicalExpression = expression as LogicalExpression;
         if (logicalExpression != null)
         {
            var leftConstant = First(logicalExpression.Left, columnExpression, comparison);
            if (leftConstant != null)
            {
               return leftConstant;
            }

            // If not found on the left use the right side
            var rightConstant = First(logicalExpression.Right, columnExpression, comparison);
            if (rightConstant != null)
            {
               return rightConstant;
            }
         }

         var binaryExpression = expression as BinaryExpression;
         if (binaryExpression != null)
         {
            var foundColumnExpression = binaryExpression.Left as ColumnExpression;
            var foundComparison = binaryExpression.Comparison;
            if (foundColumnExpression != null && foundColumnExpression.Equals(columnExpression) && foundComparison == comparison)
            {
               var constant = binaryExpression.Right as ConstantExpression;
               if (constant != null)
               {
                  return constant;
               }
            }
         }

         return null;
      }
   }
}
