/*
 * Turns form template search input into a FilteredQueryParameters whose Filter is an "and"-joined
 * list of conditions and whose OrderBy is a comma-separated list of "field direction" terms.
 * Query-string input goes through the base Build, which calls GetSearchPredicate for the filter
 * and GetOrderExpression for ordering, then adds paging. The typed Build overload builds the
 * filter straight from optional ids and sets no ordering or paging. "name" is the only order key
 * accepted.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using TalraLio.Module.Tasks.Search.Rest;
using TalraLio.Rest.Client.Tasks.Queries;


namespace TalraLio.Module.Tasks.Search
{
    /// <summary>
    /// FormTemplateSearchPredicateBuilder implementation for building the query parameters for Form search.
    /// </summary>
    internal class FormTemplateSearchPredicateBuilder 
        : SearchPredicateBuilder<FilteredQueryParameters>, IFormTemplateSearchPredicateBuilder<FilteredQueryParameters>
    {
        /// <summary>
        /// Maps the public order keys to server field names; any key missing here makes
        /// GetOrderExpression throw.
        /// </summary>
        private readonly Dictionary<string, string> _orderKeysMap = new Dictionary<string, string>
        {
            {OrderKeys.Name, "name"}
        };

        /// <summary>
        /// Page numbers start at 1, with 30 items per page when the query gives no page size.
        /// </summary>
        public FormTemplateSearchPredicateBuilder() : base(1, 30)
        {
        }

        /// <summary>
        /// Each entry is "key" or "key,direction": ["name,desc"] gives "name desc", and ["name"]
        /// gives "name asc". The direction text is copied as given, unchecked. Null or empty input
        /// returns null, so the base leaves OrderBy unset.
        /// </summary>
        protected override string GetOrderExpression(string[] orders)
        {
            if (orders == null || orders.Length == 0)
            {
                return null;
            }

            var order = new string[orders.Length];
            var formatter = "{0} {1}";
            for (var index = 0; index < orders.Length; index++)
            {
                // Parts after the second comma-separated part are ignored.
                var orderParts = orders[index].Split(',');
                var orderKey = orderParts[0];

                // An unknown key stops the whole build with ArgumentException; it is not skipped.
                if (!_orderKeysMap.TryGetValue(orderKey, out var orderByKey))
                {
                    throw new ArgumentException("Cannot order by unknown key '" + orderKey + "'");
                }

                var orderBy = orderParts.Length > 1 ? orderParts[1] : CommonOrderKeys.Ascending;
                order[index] = string.Format(formatter, orderByKey, orderBy);
            }

            return string.Join(", ", order);
        }

        /// <summary>
        /// Conditions are added in the fixed order formId, authorId, searchTerm, workTypeId. When
        /// none is present, Filter is an empty string, not null.
        /// </summary>
        protected override FilteredQueryParameters GetSearchPredicate(NameValueCollection queryParameters)
        {
            var filterBuilder = new StringBuilder();

            if (queryParameters.TryGetValue(QueryParamKeys.FormId, out Guid formId))
            {
                AppendCondition(filterBuilder, $"formId eq {formId}");
            }

            if (queryParameters.TryGetValue(QueryParamKeys.AuthorId, out Guid authorId))
            {
                AppendCondition(filterBuilder, $"authorId eq {authorId}");
            }

            if (queryParameters.TryGetValue(QueryParamKeys.SearchTerm, out string searchTerm))
            {
                // Single quotes are doubled so the term stays inside the quoted literal: O'Neil
                // becomes 'O''Neil'. A null term gives "name ct ''".
                AppendCondition(filterBuilder, "name ct '" + searchTerm?.Replace("'", "''") + "'");
            }

            if (queryParameters.TryGetValue(QueryParamKeys.WorkTypeId, out Guid workTypeId))
            {
                AppendCondition(filterBuilder, $"workTypeId eq {workTypeId}");
            }

            return new FilteredQueryParameters
            {
                Filter = filterBuilder.ToString()
            };
        }

        /// <summary>
        /// Sets only Filter, in the order authorId, workTypeId, formId. For example, authorId and
        /// formId set give "authorId eq &lt;guid&gt; and formId eq &lt;guid&gt;". All three null
        /// give an empty filter.
        /// </summary>
        public FilteredQueryParameters Build(Guid? authorId, Guid? workTypeId, Guid? formId)
        {
            var filterBuilder = new StringBuilder();

            if (authorId.HasValue)
            {
                AppendCondition(filterBuilder, string.Format("authorId eq {0}", authorId));
            }

            if (workTypeId.HasValue)
            {
                AppendCondition(filterBuilder, string.Format("workTypeId eq {0}", workTypeId));
            }

            if (formId.HasValue)
            {
                AppendCondition(filterBuilder, string.Format("formId eq {0}", formId));
            }

            return new FilteredQueryParameters
            {
                Filter = filterBuilder.ToString()
            };
        }

        /// <summary>
        /// " and " is added only when something is already in the builder, so the first condition
        /// has no leading joiner. Null or empty conditions are skipped.
        /// </summary>
        private static void AppendCondition(StringBuilder builder, string condition)
        {
            if (string.IsNullOrEmpty(condition))
            {
                return;
            }

            if (builder.Length > 0)
            {
                builder.Append(" and ");
            }

            builder.Append(condition);
        }

        internal static class QueryParamKeys
        {
            internal const string AuthorId = "authorId";
            internal const string SearchTerm = "searchTerm";
            internal const string SortDirection = "sortDirection";
            internal const string WorkTypeId = "workTypeId";
            internal const string FormId = "formId";
        }

        internal static class OrderKeys
        {
            internal const string Name = "name";
        }
    }
}
