/*
 * Abstract base for nodes with Left and Right children, extended by BinaryExpression and
 * LogicalExpression. The KnownType entries let the DataContract serializer send those subclasses
 * wherever this base type is declared.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search.Expressions
{
   [DataContract]
   [KnownType(typeof(BinaryExpression))]
   [KnownType(typeof(LogicalExpression))]
   public abstract class ComplexExpression : Expression
   {
      [DataMember]
      public Expression Left { get; set; }

      [DataMember]
      public Expression Right { get; set; }

      protected ComplexExpression(Expression left, Expression right)
      {
         Left = left;
         Right = right;
      }

      public override bool Equals(object other)
      {
         var complexExpression = other as ComplexExpression;
         return complexExpression != null && Equals(complexExpression);
      }

      public override int GetHashCode()
      {
         // unchecked allows the 23/53 multiply-and-add hash to wrap on overflow instead of
         // throwing.
         unchecked
         {
            int hash = 23;
            hash = (hash*53) + Left?.GetHashCode() ?? -1;
            return (hash*53) + Right?.GetHashCode() ?? -1;
         }
      }

      protected bool Equals(ComplexExpression expression)
      {
         // Non-null children are compared recursively through their own Equals overrides, so whole
         // subtrees must match structurally.
         return (Left == null && Right == null) || (Left != null && Right != null && Left.Equals(expression.Left)
             && Right.Equals(expression.Right));
      }
   }
}
