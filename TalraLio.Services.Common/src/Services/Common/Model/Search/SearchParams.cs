/*
 * Generic paging wrapper sent with a search: a one-based page number, a positive page size, an
 * optional locale and the predicate to apply. The constructor and the property setters both reject
 * zero or negative values, so every assignment through them is checked. A missing predicate is
 * replaced by an empty SearchPredicate, so Predicate starts out non-null after construction.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search
{
    [DataContract]
    public class SearchParams<T>
    {
        private int _page;
        private int _pageSize;

        public SearchParams(int page, int pageSize, SearchPredicate<T> predicate = null)
        {
            if (page <= 0)
                throw new ArgumentOutOfRangeException("page", "Must select the first page or greater");
            if (pageSize <= 0)
                throw new ArgumentOutOfRangeException("pageSize", "Page size must be a positive number");

            // Assigned through the properties, which repeat the same range checks.
            Page = page;
            PageSize = pageSize;
            // An empty predicate has no Expression, so the first And, Or or Complete call on it
            // simply becomes the whole condition.
            Predicate = predicate ?? new SearchPredicate<T>();
        }

        [DataMember]
        public int Page
        {
            get { return _page; }
            set
            {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value", "Must select the first page or greater");
                _page = value;
            }
        }

        [DataMember]
        public int PageSize
        {
            get { return _pageSize; }
            set
            {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value", "Page size must be a positive number");
                _pageSize = value;
            }
        }

        [DataMember]
        public int? Locale { get; set; }

        [DataMember]
        public SearchPredicate<T> Predicate { get; set; }

        /// <summary>
        /// Pages are one-based, so the first page is 1, not 0.
        /// </summary>
        public void SetFirst()
        {
            Page = 1;
        }

        public override string ToString()
        {
            return $"Page: {Page}, PageSize:{PageSize}, Locale: {Locale}, Predicate:{Predicate}";
        }
    }
}
