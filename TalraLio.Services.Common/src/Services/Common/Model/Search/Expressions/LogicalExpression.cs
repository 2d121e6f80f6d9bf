/*
 * Joins two search nodes with a LogicalOperator. Right must be a ComplexExpression, while Left may
 * be any Expression. Equality adds the operator check to ComplexExpression's child comparison.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search.Expressions
{
   [DataContract]
   public class LogicalExpression : ComplexExpression
   {
      [DataMember]
      public LogicalOperator Operator { get; private set; }

      public LogicalExpression(Expression left, LogicalOperator logicalOperator, ComplexExpression right)
         : base(left, right)
      {
         Operator = logicalOperator;
      }

      public override bool Equals(object other)
      {
         var logicalExpression = other as LogicalExpression;
         return logicalExpression != null && Equals(logicalExpression);
      }

      public override int GetHashCode()
      {
         unchecked
         {
            int hash = 23;
            hash = (hash*53) + base.GetHashCode();
            // Mixing the operator into the base hash keeps nodes that differ only in operator from
            // colliding systematically.
            return (hash*53) + Operator.GetHashCode();
         }
      }

      public override string ToString()
      {
         // No parentheses are emitted, so (A op B) op C and A op (B op C) render as the same text.
         return $"{Left} {Operator.ToString()} {Right}";
      }

      protected bool Equals(LogicalExpression logicalExpression)
      {
         return base.Equals(logicalExpression) && Operator == logicalExpression.Operator;
      }
   }
}
