/*
 * Results is set only by a constructor, while TotalCount is set separately.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Model
{
    public class SearchResults<T>
    {
        public SearchResults()
        {
            Results = new List<T>();
        }

        /// <summary>
        /// Copies results into a new list, so later changes to the source aren't seen; null throws
        /// ArgumentNullException.
        /// </summary>
        public SearchResults(IEnumerable<T> results)
        {
            if (results == null)
            {
                throw new ArgumentNullException("results");
            }

            Results = new List<T>(results);
        }

        public IEnumerable<T> Results { get; }

        public int TotalCount { get; set; }
    }
}
