/*
 * Nullable DateTimeOffset search constant. Equality uses DateTimeOffset ==, which compares the UTC
 * instant, so 10:00 +02:00 equals 08:00 +00:00. Two nulls are also equal.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search.Expressions
{
   [DataContract]
   public class DateTimeOffsetConstant : ConstantExpression
   {
      [DataMember]
      public DateTimeOffset? Value { get; private set; }

      public DateTimeOffsetConstant(DateTimeOffset? value)
      {
         this.Value = value;
      }

      public override string ToString()
      {
         if (!this.Value.HasValue)
         {
            return "{null}";
         }
         return Value.ToString();
      }

      public override bool Equals(object obj)
      {
         var dateTimeConstant = obj as DateTimeOffsetConstant;
         return dateTimeConstant != null && Equals(dateTimeConstant);
      }

      public override int GetHashCode()
      {
         // DateTimeOffset's hash is also based on the UTC instant, so it stays consistent with
         // Equals across offsets.
         return Value == null ? -1 : Value.GetHashCode();
      }

      /// <summary>
      /// Unlike the sibling constants, this overload is virtual, so a subclass may override it.
      /// </summary>
      protected virtual bool Equals(DateTimeOffsetConstant other)
      {
         return Value == other.Value;
      }
   }
}
