/*
 * Base for builders that turn a query-string collection into FilteredQueryParameters. The
 * subclass's GetSearchPredicate creates the object with its filter. The base then sets OrderBy
 * from every "orderBy" value through the subclass's GetOrderExpression, and finally sets Skip and
 * Limit from "page" and "pageSize". One object is changed in place and passed through each step.
 */
using System.Collections.Specialized;
using System.Linq;
using TalraLio.Rest.Client.Tasks.Queries;

namespace TalraLio.Module.Tasks.Search.Rest
{
    /// <summary>
    /// SearchPredicateBuilder base class for building the paging, ordering and filtering parameters for a search.
    /// </summary>
    internal abstract class SearchPredicateBuilder<TFilterParams> : ISearchPredicateBuilder<TFilterParams>
        where TFilterParams : FilteredQueryParameters
    {
        protected int FirstPage { get; }
        protected int DefaultPageSize { get; }

        protected SearchPredicateBuilder() : this(1, 30)
        {
        }
        protected SearchPredicateBuilder(int firstPage, int defaultPageSize)
        {
            FirstPage = firstPage;
            DefaultPageSize = defaultPageSize;
        }

        /// <summary>
        /// The filter step must come first, because ordering and paging write onto the object it
        /// returns.
        /// </summary>
        public virtual TFilterParams Build(NameValueCollection queryParameters)
        {
            var filterParameters = GetSearchPredicate(queryParameters);

            // GetValues returns every value of a repeated key, so ?orderBy=name&orderBy=date gives
            // two entries. It returns null when the key is absent.
            var orderBy = queryParameters.GetValues(CommonQueryParamKeys.OrderBy);
            if (orderBy != null && orderBy.Any())
            {
                filterParameters = AppendOrderBy(filterParameters, orderBy);
            }

            var (page, pageSize) = GetPageInformation(queryParameters);

            filterParameters = AppendSkipAndLimit(page, pageSize, filterParameters);

            return filterParameters;
        }

        private (int page, int pageSize) GetPageInformation(NameValueCollection queryParameters)
        {
            // The delegates supply FirstPage and DefaultPageSize as fallbacks for page and
            // pageSize.
            var page = queryParameters.GetValue(CommonQueryParamKeys.Page, () => FirstPage);
            var pageSize = queryParameters.GetValue(CommonQueryParamKeys.PageSize, () => DefaultPageSize);
            return (page, pageSize);
        }

        private TFilterParams AppendOrderBy(TFilterParams predicate, string[] orderBy)
        {
            string orderByExpression = GetOrderExpression(orderBy);

            // A null expression leaves the predicate's OrderBy as it was.
            if (orderByExpression != null)
            {
                predicate.OrderBy = orderByExpression;
            }

            return predicate;
        }

        protected TFilterParams AppendSkipAndLimit(int page, int pageSize,
            TFilterParams searchPredicate)
        {
            // Pages are one-based: page 3 with size 30 gives Skip 60 and Limit 30.
            var skip = (page - 1) * pageSize;

            searchPredicate.Skip = skip;
            searchPredicate.Limit = pageSize;

            return searchPredicate;
        }

        protected abstract TFilterParams GetSearchPredicate(NameValueCollection queryParameters);

        protected abstract string GetOrderExpression(string[] orders);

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
