/*
 * Secondary sort clause that behaves like OrderByExpression except that its text starts with "
 * then by ".
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search.Expressions
{
   [DataContract]
   public class ThenByExpression: OrderByExpression
   {
      public ThenByExpression(Expression expression, SortDirection direction)
         : base(expression, direction)
      {

      }

      public override string ToString()
      {
         return $" then by {Direction.ToString("G").ToLower()} {OrderBy}";
      }
   }
}
