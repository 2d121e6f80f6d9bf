/*
 * Sort state of a column, with None as the zero default.
 */
namespace TalraLio.Client.API.Model
{
	public enum ColumnSortDirection
	{
		None = 0,

		Ascending,

		Descending
	}
}
