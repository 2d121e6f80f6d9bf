/*
 * Generic base that turns query-string values into a TSearchParams built from page, page size and
 * an ISearchPredicate<TSearch>. Build reads paging, asks the subclass for the filter predicate,
 * then chains one ordering per "orderBy" value and creates the result by reflection. The first
 * recognized key starts the chain with OrderBy or OrderByDescending; later keys add ThenBy or
 * ThenByDescending, so the order of the values sets sort priority.
 */
using System.Collections.Specialized;
using System;
using System.Linq;
using System.Linq.Expressions;
using TalraLio.Services.Common.Model.Search;


namespace TalraLio.Module.Tasks.Search
{
    /// <summary>
    /// SearchPredicateBuilder base class for building the paging, ordering and filtering parameters for a search.
    /// </summary>
    public abstract class SearchPredicateBuilder<TSearch, TSearchParams> : ISearchPredicateBuilder<TSearch, TSearchParams>
        where TSearchParams : SearchParams<TSearch>
    {
        protected int FirstPage { get; }

        protected int DefaultPageSize { get; }

        /// <summary>
        /// Defaults to first page 1 and page size 30.
        /// </summary>
        public SearchPredicateBuilder() : this(1, 30)
        {
        }

        protected SearchPredicateBuilder(int firstPage, int defaultPageSize)
        {
            FirstPage = firstPage;
            DefaultPageSize = defaultPageSize;
        }

        public virtual TSearchParams Build(NameValueCollection queryParameters)
        {
            // Paging is read before the predicate here; neither step depends on the other.
            var (page, pageSize) = this.GetPageInformation(queryParameters);

            var searchPredicate = this.GetSearchPredicate(queryParameters);
            var orderBy = queryParameters.GetValues(CommonQueryParamKeys.OrderBy);
            if (orderBy != null && orderBy.Any())
            {
                searchPredicate = this.AppendOrderBy(searchPredicate, orderBy);
            }

            return this.Create(page, pageSize, searchPredicate);
        }

        /// <summary>
        /// Activator needs TSearchParams to have a public constructor that accepts (int, int,
        /// ISearchPredicate&lt;TSearch&gt;); otherwise creation fails at runtime. Override this to
        /// build the result without reflection.
        /// </summary>
        protected virtual TSearchParams Create(int page, int pageSize, ISearchPredicate<TSearch> searchPredicate)
        {
            return (TSearchParams) Activator.CreateInstance(typeof(TSearchParams), page, pageSize, searchPredicate);
        }

        protected abstract ISearchPredicate<TSearch> GetSearchPredicate(NameValueCollection queryParameters);

        /// <summary>
        /// Returning null for a key makes AppendOrderBy skip that key without throwing.
        /// </summary>
        protected abstract Expression<Func<TSearch, object>> GetOrderExpression(string key);

        private (int page, int pageSize) GetPageInformation(NameValueCollection queryParameters)
        {
            var page = queryParameters.GetValue(CommonQueryParamKeys.Page, () => FirstPage);
            var pageSize = queryParameters.GetValue(CommonQueryParamKeys.PageSize, () => DefaultPageSize);
            return (page, pageSize);
        }

        /// <summary>
        /// For ["name,desc","date"] with both keys known, the result is
        /// OrderByDescending(name).ThenBy(date). The direction match ignores case, and any text
        /// other than "desc" counts as ascending.
        /// </summary>
        private ISearchPredicate<TSearch> AppendOrderBy(ISearchPredicate<TSearch> predicate, string[] orderBy)
        {
            IOrderBy<TSearch> orderedPredicate = null;
            foreach (var order in orderBy)
            {
                var orderParts = order.Split(',');

                var orderColumn = this.GetOrderExpression(orderParts[0]);
                if (orderColumn != null)
                {
                    // ElementAtOrDefault gives null when there is no comma, so no index error
                    // occurs and ascending is used.
                    var filterOrder = orderParts.ElementAtOrDefault(1) ?? CommonOrderKeys.Ascending;
                    bool descending = string.Equals(filterOrder, CommonOrderKeys.Descending, StringComparison.OrdinalIgnoreCase);
                    orderedPredicate = orderedPredicate == null
                        ? this.ApplyOrder(predicate, orderColumn, descending)
                        : this.ApplyOrder(orderedPredicate, orderColumn, descending);
                }
            }

            // The ordered result replaces the predicate only if it also implements
            // ISearchPredicate<TSearch>. If no key was recognized, orderedPredicate is null and
            // the original predicate is returned.
            predicate = orderedPredicate as ISearchPredicate<TSearch> ?? predicate;

            return predicate;
        }

        /// <summary>
        /// Chaining overload, used for the second and later recognized keys.
        /// </summary>
        private IOrderBy<TSearch> ApplyOrder(IOrderBy<TSearch> orderedPredicate,
            Expression<Func<TSearch, object>> orderColumn, bool descending)
        {
            if (descending)
            {
                orderedPredicate = orderedPredicate.ThenByDescending(orderColumn);
            }
            else
            {
                orderedPredicate = orderedPredicate.ThenBy(orderColumn);
            }

            return orderedPredicate;
        }

        /// <summary>
        /// Starting overload. When the subclass returned no predicate, ordering starts from the
        /// static Search&lt;TSearch&gt; entry points, so a search can be ordered without a filter.
        /// </summary>
        private IOrderBy<TSearch> ApplyOrder(ISearchPredicate<TSearch> predicate,
            Expression<Func<TSearch, object>> orderColumn, bool descending)
        {
            IOrderBy<TSearch> orderedPredicate;
            if (descending)
            {
                orderedPredicate = predicate != null
                    ? predicate.OrderByDescending(orderColumn)
                    : Search<TSearch>.OrderByDescending(orderColumn);
            }
            else
            {
                orderedPredicate = predicate != null
                    ? predicate.OrderBy(orderColumn)
                    : Search<TSearch>.OrderBy(orderColumn);
            }

            return orderedPredicate;
        }

        protected static class CommonQueryParamKeys
        {
            public const string Page = "page";
            public const string PageSize = "pageSize";
            public const string OrderBy = "orderBy";
        }

        protected static class CommonOrderKeys
        {
            public const string Ascending = "asc";
            public const string Descending = "desc";
        }
    }
}
