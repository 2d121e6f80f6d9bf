/*
 * Empty abstract root of every search node. Its KnownType list lets fields declared as Expression
 * carry column, constant and multi-constant nodes when serialized.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search.Expressions
{
   [DataContract]
   [KnownType(typeof(ColumnExpression))]
   [KnownType(typeof(ConstantExpression))]
   [KnownType(typeof(MultiConstantExpression))]
   [KnownType(typeof(Expression))]
   public abstract class Expression
   {
   }
}
