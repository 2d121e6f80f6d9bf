/*
 * Nullable DateTime search constant. Equality uses the lifted DateTime ==, which compares ticks
 * only and ignores Kind; two nulls are equal.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search.Expressions
{
   [DataContract]
   public class DateTimeConstant : ConstantExpression
   {
      [DataMember]
      public DateTime? Value { get; private set; }

      public DateTimeConstant(DateTime? value)
      {
         this.Value = value;
      }

      public override string ToString()
      {
         if (!this.Value.HasValue)
         {
            return "{null}";
         }
         // Formatted with the current culture's default date and time pattern.
         return Value.ToString();
      }

      public override bool Equals(object other)
      {
         var dateTimeConstant = other as DateTimeConstant;
         return dateTimeConstant != null && Equals(dateTimeConstant);
      }

      public override int GetHashCode()
      {
         // Null hashes to -1, matching the other constant classes; equal Values share DateTime's
         // tick-based hash.
         return Value == null ? -1 : Value.GetHashCode();
      }

      protected bool Equals(DateTimeConstant other)
      {
         return Value == other.Value;
      }
   }
}
