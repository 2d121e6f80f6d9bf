/*
 * Nullable boolean search constant. Two instances are equal when their Values match, and both-null
 * counts as equal.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search.Expressions
{
   [DataContract]
   public class BooleanConstant : ConstantExpression
   {
      [DataMember]
      public bool? Value { get; private set; }

      public BooleanConstant(bool? value)
      {
         this.Value = value;
      }

      public override string ToString()
      {
         if (!this.Value.HasValue)
         {
            // Null prints as the literal {null}; values print as True or False.
            return "{null}";
         }
         return Value.ToString();
      }

      public override bool Equals(object other)
      {
         var booleanConstant = other as BooleanConstant;
         return booleanConstant != null && Equals(booleanConstant);
      }

      public override int GetHashCode()
      {
         // Null hashes to -1, so two null constants, which Equals treats as equal, also hash
         // alike.
         return Value == null ? -1 : Value.GetHashCode();
      }

      protected bool Equals(BooleanConstant other)
      {
         return Value == other.Value;
      }
   }
}
