/*
 * Non-generic view of a built search: its combined expression and its ordering.
 */
using TalraLio.Services.Common.Model.Search.Expressions;

namespace TalraLio.Services.Common.Model.Search
{
    public interface ISearchPredicate
    {
        ComplexExpression Expression { get; }
        Ordering Ordering { get; }
    }
}
