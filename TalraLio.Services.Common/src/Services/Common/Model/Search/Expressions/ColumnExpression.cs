/*
 * Names a column in a search expression. Equality compares Name as an ordinal string, and ToString
 * returns the name unchanged.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search.Expressions
{
   [DataContract]
   public class ColumnExpression : Expression
   {
      [DataMember]
      public string Name { get; private set; }

      public ColumnExpression(string name)
      {
         Name = name;
      }

      public override bool Equals(object other)
      {
         var columnExpression = other as ColumnExpression;
         return columnExpression != null && Equals(columnExpression);
      }

      public override int GetHashCode()
      {
         return Name.GetHashCode();
      }

      public override string ToString()
      {
         return Name;
      }

      protected bool Equals(ColumnExpression columnExpression)
      {
         // Only the name matters, so any two instances with the same name are interchangeable as
         // keys or in comparisons.
         return Name == columnExpression.Name;
      }
   }
}
