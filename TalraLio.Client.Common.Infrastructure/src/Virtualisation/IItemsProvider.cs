namespace TalraLio.Client.Common.Infrastructure.Virtualisation
{
    using System.Collections.Generic;

    /// <summary>
    /// Describes the functionality required for controlling a set of paged data.
    /// </summary>
    /// <typeparam name="T">The type of element to return.</typeparam>
    public interface IItemsProvider<T>
    {
        /// <summary>
        /// Gets a subset of the full list of data. 
        /// pageNumber 0 will always return the first N records, 
        /// pageNumber 1 will return the next page and so on.
        /// </summary>
        IList<T> GetPagedItems(int pageNumber);

        /// <summary>
        /// Gets a total count of all records.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets the size of the page to return.
        /// </summary>
        int PageSize { get; }
    }
}
