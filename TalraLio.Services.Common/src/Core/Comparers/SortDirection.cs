/*
 * Sort order for comparers; Ascending is 0, the default value.
 */
namespace TalraLio.Core.Comparers
{
    public enum SortDirection
    {
        Ascending,
        Descending
    }
}
