/*
 * How a condition joins the previous one; None is 0, the default.
 */
namespace TalraLio.Services.Common.Model.Search
{
    public enum LogicalOperator
    {
        None,
        And,
        Or
    }
}
