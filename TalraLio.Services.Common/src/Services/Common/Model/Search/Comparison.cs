/*
 * Comparison operators a search condition can carry, from equality and containment to ranges and
 * IsAnyOf; EqualTo is the default.
 */
namespace TalraLio.Services.Common.Model.Search
{
    public enum Comparison
    {
        EqualTo,
        NotEqualTo,
        Contains,
        IsMappedTo,
        GreaterThan,
        GreaterThanOrEqualTo,
        LessThan,
        LessThanOrEqualTo,
        IsAnyOf
    }
}
