/*
 * Sort clause holding the expression to sort by and a direction. ThenByExpression is registered as
 * a known type so secondary sorts serialize through this base.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search.Expressions
{
   [DataContract]
   [KnownType(typeof(ThenByExpression))]
   public class OrderByExpression : Expression
   {
      [DataMember]
      public Expression OrderBy { get; private set; }

      [DataMember]
      public SortDirection Direction { get; private set; }

      public OrderByExpression(Expression expression, SortDirection direction)
      {
         OrderBy = expression;
         Direction = direction;
      }

      public override string ToString()
      {
         // Renders with a leading space, the lower-cased direction name and then the sort
         // expression, so the text can follow other rendered text directly.
         return $" order by {Direction.ToString("G").ToLower()} {OrderBy}";
      }
   }
}
