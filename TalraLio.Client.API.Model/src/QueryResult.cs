/*
 * Holds an array of items and a total count, both fixed at construction; Deconstruct lets a caller
 * write var (items, total) = result.
 */
namespace TalraLio.Client.API.Model
{
    public class QueryResult<T>
    {
        public QueryResult(T[] items, int totalCount)
        {
            Items = items;
            TotalCount = totalCount;
        }

        public T[] Items { get; }
        public int TotalCount { get; }

        public void Deconstruct(out T[] items, out int totalCount)
        {
            items = Items;
            totalCount = TotalCount;
        }
    }
}
