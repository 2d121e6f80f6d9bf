/*
 * Holds a non-empty list of constants that all share one concrete type, for comparing a column
 * against a set of values. Equality and hashing treat the list as a set, ignoring order and
 * duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search.Expressions
{
   [DataContract]
   public class MultiConstantExpression : Expression
   {
      [DataMember]
      public List<ConstantExpression> Constants { get; private set; }

      /// <summary>
      /// The input is enumerated several times (Any, First, Any again, AddRange), so a lazily
      /// generated sequence runs once per pass. Types are compared at run time, so an IntConstant
      /// and a StringConstant cannot be mixed.
      /// </summary>
      public MultiConstantExpression(IEnumerable<ConstantExpression> constants)
      {
         if (constants == null)
         {
            throw new ArgumentNullException(nameof(constants));
         }
         if(!constants.Any())
         {
            throw new ArgumentException("There must be at least one constant supplied", nameof(constants));
         }
         var firstType = constants.First().GetType();
         if (constants.Any(x => x.GetType() != firstType))
         {
            throw new ArgumentException("The constants must be of the same type", nameof(constants));
         }

         Constants = new List<ConstantExpression>();
         Constants.AddRange(constants);
      }

      /// <summary>
      /// Each element is resolved with the static TObject, so an unsupported element type throws
      /// NotSupportedException. An empty sequence fails in the constructor with ArgumentException.
      /// </summary>
      public static MultiConstantExpression Resolve<TObject>(IEnumerable<TObject> constants)
      {
         List<ConstantExpression> expressions = new List<ConstantExpression>();
         foreach (var constant in constants)
         {
            expressions.Add(ConstantExpression.Resolve(constant));
         }
         return new MultiConstantExpression(expressions);
      }

      public override string ToString()
      {
          // Example: constants 1, 2 and null print as 1,2,{null}.
          return string.Join(",", Constants.Select(c => c.ToString()));
      }

      public override bool Equals(object other)
      {
         var multiConstantExpression = other as MultiConstantExpression;
         return multiConstantExpression != null && Equals(multiConstantExpression);
      }

      public override int GetHashCode()
      {
         unchecked
         {
            int hash = 23;
            // XOR over distinct hashes matches the set-based Equals. Example: [1,2,2] and [2,1]
            // both give 23*53 + (1 xor 2) = 1219 + 3 = 1222.
            return (hash * 53) + Constants.Distinct().Aggregate(0, (acc, c) => acc ^ c.GetHashCode());
         }
      }

      protected bool Equals(MultiConstantExpression other)
      {
         return new HashSet<ConstantExpression>(Constants).SetEquals(other.Constants);
      }
   }
}
