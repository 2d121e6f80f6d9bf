/*
 * Nullable Guid search constant. Instances are equal when both Values match or both are null.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search.Expressions
{
   [DataContract]
   public class GuidConstant : ConstantExpression
   {
      [DataMember]
      public Guid? Value { get; private set; }

      public GuidConstant(Guid? value)
      {
         this.Value = value;
      }

      public override string ToString()
      {
         if (!this.Value.HasValue)
         {
            return "{null}";
         }
         // Renders in Guid's default 32-hex-digit hyphenated form.
         return Value.ToString();
      }

      public override bool Equals(object other)
      {
         var guidConstant = other as GuidConstant;
         return guidConstant != null && Equals(guidConstant);
      }

      public override int GetHashCode()
      {
         // Null hashes to -1, keeping equal instances on equal hashes.
         return Value == null ? -1 : Value.GetHashCode();
      }

      protected bool Equals(GuidConstant other)
      {
         return Value == other.Value;
      }
   }
}
