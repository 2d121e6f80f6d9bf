/*
 * Holds the order-by expressions of a search in the order they were added. The list is serialized
 * as a data member, and ToString joins the text of each entry.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using TalraLio.Services.Common.Model.Search.Expressions;

namespace TalraLio.Services.Common.Model.Search
{
    [DataContract]
    public class Ordering
    {
        [DataMember]
        public List<OrderByExpression> Expressions { get; private set; }

        public Ordering()
        {
            // Created here so Add never meets a null list; the private setter stops callers from
            // replacing it.
            Expressions = new List<OrderByExpression>();
        }

        public void Add(OrderByExpression expression)
        {
            Expressions.Add(expression);
        }

        public override string ToString()
        {
            string result = string.Empty;
            // Each expression's text is appended with no separator, so an empty list gives an
            // empty string.
            Expressions.ForEach(e => result += e.ToString());
            return result;
        }
    }
}
