/*
 * Base for typed search constants. The KnownType list lets the DataContract serializer carry each
 * of the six subclasses through a ConstantExpression reference. Resolve maps a CLR type to the
 * matching subclass.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search.Expressions
{
   [DataContract]
   [KnownType(typeof(StringConstant))]
   [KnownType(typeof(IntConstant))]
   [KnownType(typeof(GuidConstant))]
   [KnownType(typeof(DateTimeConstant))]
   [KnownType(typeof(DateTimeOffsetConstant))]
   [KnownType(typeof(BooleanConstant))]
   public class ConstantExpression : Expression
   {
      /// <summary>
      /// Dispatches on the static type T, not the runtime type, so Resolve&lt;object&gt;(5) throws
      /// NotSupportedException even though the value is an int.
      /// </summary>
      public static ConstantExpression Resolve<T>(T constant)
      {
         return Resolve(constant, typeof(T));
      }

      /// <summary>
      /// Each nullable and non-nullable pair maps to one subclass, and a null object becomes a null
      /// Value. A boxed value whose type differs from the given type throws InvalidCastException;
      /// for example, a boxed long with typeof(int) fails at the int? cast.
      /// </summary>
      public static ConstantExpression Resolve(object constant, Type type)
      {
         if (type == typeof(Guid) || type == typeof(Guid?))
         {
            return new GuidConstant((Guid?)constant);
         }
         if (type == typeof(string))
         {
            return new StringConstant((string)constant);
         }
         if (type == typeof(int) || type == typeof(int?))
         {
            return new IntConstant((int?)constant);
         }
         if (type == typeof(DateTime) || type == typeof(DateTime?))
         {
            return new DateTimeConstant((DateTime?)constant);
         }
         if (type == typeof(DateTimeOffset) || type == typeof(DateTimeOffset?))
         {
            return new DateTimeOffsetConstant((DateTimeOffset?)constant);
         }
         if (type == typeof(bool) || type == typeof(bool?))
         {
            return new BooleanConstant((bool?)constant);
         }
         // Any other type, such as long, decimal or double, is rejected.
         throw new NotSupportedException();
      }
   }
}
