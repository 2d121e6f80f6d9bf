/*
 * Reads sort order, sort direction and group order from a column. It uses the stored user
 * preference when the column is one, and neutral defaults of 0 or None otherwise.
 */
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Helpers
{
    internal static class ColumnExtensions
    {
        public static int GetSortOrder(this IColumn column)
        {
            UserColumnPreference userColumn = column as UserColumnPreference;

            return userColumn == null ? 0 : userColumn.SortOrder;
        }

        public static ColumnSortDirection GetSortDirection(this IColumn column)
        {
            UserColumnPreference userColumn = column as UserColumnPreference;

            // The stored direction is cast straight to the enum, so its numbers must match
            // ColumnSortDirection's values.
            return userColumn == null ? ColumnSortDirection.None : (ColumnSortDirection) userColumn.SortDirection;
        }

        public static int GetGroupOrder(this IColumn column)
        {
            UserColumnPreference userColumn = column as UserColumnPreference;

            return userColumn == null ? 0 : userColumn.GroupOrder;
        }
    }
}
