/*
 * String search constant. Equality is ordinal and case-sensitive, and a null Value equals only
 * another null.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search.Expressions
{
   [DataContract]
   public class StringConstant : ConstantExpression
   {
      [DataMember]
      public string Value { get; private set; }

      public StringConstant(string value)
      {
         this.Value = value;
      }

      public override string ToString()
      {
         if(this.Value == null)
         {
            // A null Value prints as {null}, so it reads the same as a constant that literally
            // holds that text.
            return "{null}";
         }
         return Value;
      }

      public override bool Equals(object other)
      {
         var stringConstant = other as StringConstant;
         return stringConstant != null && Equals(stringConstant);
      }

      public override int GetHashCode()
      {
         // Null hashes to -1, as in the other constant classes.
         return Value?.GetHashCode() ?? -1;
      }

      protected bool Equals(StringConstant other)
      {
         return Value == other.Value;
      }
   }
}
