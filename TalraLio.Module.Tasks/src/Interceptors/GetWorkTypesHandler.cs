/*
 * Serves the paged, filtered list of work types for GET requests to /worktype that have fewer than
 * three path segments, leaving single-item URLs to GetWorkTypeHandler. Handle delegates to
 * GetWorkTypesAsync. That method turns the query string into FilteredQueryParameters through
 * CreateFilterSearchParams, BuildFilterString and BuildOrderByString, then calls the work type
 * service. It returns the items as JSON, with the total count in an X-Total-Count header. Handle
 * catches API failures and turns them into NotAvailable or a 500 that carries the error code.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Common;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Model.Profiling;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Core;
using TalraLio.NetCommon;
using TalraLio.Rest.Client.Tasks.Queries;
using TalraLio.Services.Common.Model.Search;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class GetWorkTypesHandler : RequestHandlerBase
    {
        /// <summary>
        /// Page numbers are one-based. FirstPage and DefaultPageSize are the fallback values used
        /// for the page and pageSize query values.
        /// </summary>
        public static int FirstPage => 1;
        public static int DefaultPageSize => 30;

        public override HttpMethod[] Methods { get; } = new[] { HttpMethod.Get };

        public override IWebViewRequestInterceptor? Match(
            Uri uriToMatch,
            HttpMethod webMethodMatch)
        {
            if (webMethodMatch == HttpMethod.Get
                && Regex.IsMatch(uriToMatch.ToString(), UriMatch)
                && uriToMatch.Segments.Length < 3)
            {
                return this;
            }

            return null;
        }

        public override string UriMatch { get; set; } = @"https?://local.talralio.com/worktype.*";

        /// <summary>
        /// These are the query string names read by CreateFilterSearchParams and the two builder
        /// methods, so the page script must send these exact keys.
        /// </summary>
        public static class QueryParamKeys
        {
            public const string SearchTerm = "searchTerm";
            public const string IncludeDescription = "includeDescription";
            public const string UserId = "userId";
            public const string Usage = "usage";
            public const string OrderBy = "orderBy";
            public const string SortDirection = "sortDirection";
            public const string Page = "page";
            public const string PageSize = "pageSize";
            public const string MarkFavourites = "markFavourites";
        }

        private readonly IWorkTypeService _workTypeService;

        public GetWorkTypesHandler(IUnityContainer container)
            : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            _workTypeService = Session.GetService<IWorkTypeService>() ?? throw new ConfigurationErrorsException($"{nameof(_workTypeService)} cannot be null");
        }

        public override async Task<WebResourceResponse?> Handle(
            IWebResourceRequest request,
            JsonSerializer jsonSerializer)
        {
            try
            {
                // Only ApiException is caught, so the InvalidOperationException thrown for a
                // malformed userId passes out of Handle.
                return await GetWorkTypesAsync(request);
            }
            catch (ApiException e)
            {
                Logger.Error(e, e.Message);
                if (e.ErrorCode == ErrorCode.ServiceUnavailable)
                {
                    return NotAvailable();
                }

                var errorHeaders = new System.Collections.Generic.Dictionary<string, string>
                {
                    { "Access-Control-Expose-Headers", "X-Application-Error-Code" },
                    { "X-Application-Error-Code", ((int) e.ErrorCode).ToString() },
                };

                Webview2Settings.SetCoreWebView2Headers(errorHeaders);

                return WebResourceResponse.Create(HttpStatusCode.InternalServerError);
            }
        }

        private async Task<WebResourceResponse> GetWorkTypesAsync(IWebResourceRequest request)
        {
            var queryCollection = CreateFilterSearchParams(request);

            var workTypeQueryResult = await _workTypeService.GetWorkTypesAsync(queryCollection).ConfigureAwait(false);
            // The total count travels in a header because the body carries only the current page's
            // items. Listing it in Access-Control-Expose-Headers lets page script read it for
            // paging.
            var headers = new Dictionary<string, string>
            {
                { "Access-Control-Expose-Headers", "X-Total-Count" },
                { "X-Total-Count", workTypeQueryResult.TotalCount.ToString() },
            };

            Webview2Settings.SetCoreWebView2Headers(headers);

            return CreateOkStream(workTypeQueryResult.Items);
        }

        private FilteredQueryParameters CreateFilterSearchParams(IWebResourceRequest request)
        {
            var queryStringParams = request.ParseQueryString();

            // Example: page=3&pageSize=30 gives Limit 30 and Skip (3 - 1) * 30 = 60, so items 61
            // to 90 are requested. With page=1, Skip is 0.
            var pageIndex = queryStringParams.GetValue(QueryParamKeys.Page, () => FirstPage);
            var pageSize = queryStringParams.GetValue(QueryParamKeys.PageSize, () => DefaultPageSize);

            Guid? userId = null;
            // An absent or empty userId leaves UserId null. A value that is present but is not a
            // GUID throws instead of being ignored.
            var rawUserId = queryStringParams[QueryParamKeys.UserId];
            if (!string.IsNullOrEmpty(rawUserId))
            {
                if (queryStringParams.TryGetValue(QueryParamKeys.UserId, out Guid parsedUserId))
                {
                    userId = parsedUserId;
                }
                else
                {
                    throw new InvalidOperationException($"Cannot parse User ID: '{rawUserId}'");
                }
            }

            var filterString = BuildFilterString(queryStringParams);
            var orderByString = BuildOrderByString(queryStringParams);

            return new FilteredQueryParameters
            {
                UserId = userId,
                Limit = pageSize,
                Skip = (pageIndex - 1) * pageSize,
                Filter = filterString,
                OrderBy = orderByString,
            };
        }

        private static string BuildFilterString(NameValueCollection queryStringValues)
        {
            // The disabled condition is always present, so the filter is never empty and every
            // further condition is joined to it with and.
            var filters = new List<string> { "disabled eq false" };

            if (queryStringValues.TryGetValue(QueryParamKeys.SearchTerm, out string searchTerm))
            {
                // Single quotes are doubled so the term stays inside its quoted literal. For
                // example, searchTerm O'Neil with includeDescription=true yields disabled eq false
                // and (name ct 'O''Neil' or description ct 'O''Neil').
                var escapedSearchTerm = searchTerm?.Replace("'", "''");
                var filterByName = $"name ct '{escapedSearchTerm}'";

                if (queryStringValues.TryGetValue(QueryParamKeys.IncludeDescription, out bool includeDescription)
                    && includeDescription)
                {
                    var filterByDescription = $"description ct '{escapedSearchTerm}'";

                    filters.Add($"({filterByName} or {filterByDescription})");
                }
                else
                {
                    filters.Add(filterByName);
                }
            }

            // Usage is added only when it parses to WorkTypeUsage and is a defined member, so
            // numeric values outside the enum are dropped. The member's name is written in quotes.
            if (queryStringValues.TryGetValue(QueryParamKeys.Usage, out WorkTypeUsage usage)
                && Enum.IsDefined(typeof(WorkTypeUsage), usage))
            {
                filters.Add($"usage eq '{usage}'");
            }

            return string.Join(" and ", filters);
        }

        private static string BuildOrderByString(NameValueCollection queryStringValues)
        {
            var orderByString = new StringBuilder();

            // orderBy is used only when it consists of letters, digits, underscores and dots;
            // otherwise the result is an empty string. sortDirection defaults to Ascending, so
            // orderBy=name alone gives name asc, and adding sortDirection=Descending gives name
            // desc.
            if (queryStringValues.TryGetValue(QueryParamKeys.OrderBy, out string orderBy)
                && orderBy != null
                && Regex.IsMatch(orderBy, @"^[A-Za-z0-9_.]+$"))
            {
                queryStringValues.TryGetValue(
                    QueryParamKeys.SortDirection, out SortDirection sortDirection, () => SortDirection.Ascending);

                if (sortDirection == SortDirection.Descending)
                {
                    orderByString.Append($"{orderBy} desc ");
                }
                else
                {
                    orderByString.Append($"{orderBy} asc ");
                }
            }

            // The trailing space appended above is trimmed here.
            return orderByString.ToString().TrimEnd();
        }
    }
}
