/*
 * Search node that compares a column (Left) with another expression (Right) using a Comparison.
 * Equality and hashing extend ComplexExpression's child checks by also requiring the same
 * Comparison.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search.Expressions
{
   [DataContract]
   public class BinaryExpression : ComplexExpression
   {
      [DataMember]
      public Comparison Comparison { get; private set; }

      public BinaryExpression(ColumnExpression left, Comparison comparison, Expression right)
         : base(left, right)
      {
         Comparison = comparison;
      }

      public override bool Equals(object other)
      {
         var binaryExpression = other as BinaryExpression;
         return binaryExpression != null && Equals(binaryExpression);
      }

      public override int GetHashCode()
      {
         unchecked
         {
            int hash = 23;
            hash = (hash*53) + base.GetHashCode();
            // unchecked lets the multiply-and-add wrap on overflow rather than throw in checked
            // builds.
            return (hash*53) + Comparison.GetHashCode();
         }
      }

      public override string ToString()
      {
         // Renders as "Left Comparison Right", using each child's ToString and the comparison's
         // enum name, with no parentheses.
         return $"{Left} {Comparison.ToString()} {Right}";
      }

      protected bool Equals(BinaryExpression other)
      {
         return base.Equals(other) && Comparison == other.Comparison;
      }
   }
}
