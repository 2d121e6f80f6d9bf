/*
 * Named property node built on ComplexExpression with both children null. It carries no
 * DataContract attribute, unlike the other expression types.
 */
using System;

namespace TalraLio.Services.Common.Model.Search.Expressions
{
   public class PropertyExpression : ComplexExpression
   {
      public string Name { get; set; }

      public PropertyExpression(string name)
         : base(null, null)
      {
         // Null or empty names are rejected; the single argument becomes the exception message,
         // not the parameter name.
         if (string.IsNullOrEmpty(name))
         {
            throw new ArgumentException(nameof(name));
         }
         Name = name;
      }

      public override bool Equals(object other)
      {
         var propertyExpression = other as PropertyExpression;
         return propertyExpression != null && Equals(propertyExpression);
      }

      public override int GetHashCode()
      {
         unchecked
         {
            int hash = 23;
            hash = (hash*53) + base.GetHashCode();
            return (hash*53) + Name.GetHashCode();
         }
      }

      public override string ToString()
      {
         return Name;
      }

      protected bool Equals(PropertyExpression propertyExpression)
      {
         // With both inherited children null the base check passes, so the result rests on Name in
         // practice.
         return base.Equals(propertyExpression) && Name == propertyExpression.Name;
      }
   }
}
