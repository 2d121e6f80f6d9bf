/*
 * Nullable int search constant. Equality compares Value, and two nulls count as equal.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search.Expressions
{
   [DataContract]
   public class IntConstant : ConstantExpression
   {
      [DataMember]
      public int? Value { get; private set; }

      public IntConstant(int? value)
      {
         this.Value = value;
      }

      public override string ToString()
      {
         if (!this.Value.HasValue)
         {
            return "{null}";
         }
         // Uses the current culture's integer formatting.
         return Value.ToString();
      }

      public override bool Equals(object other)
      {
         var constant = other as IntConstant;
         return constant != null && Equals(constant);
      }

      public override int GetHashCode()
      {
         // An int's hash is the value itself, so a stored -1 and a null share hash -1; Equals
         // still tells them apart.
         return Value == null ? -1 : Value.GetHashCode();
      }

      protected bool Equals(IntConstant other)
      {
         return Value == other.Value;
      }
   }
}
