/*
 * Serves GET requests for a data source's values, one page at a time, with optional text search.
 * Handle requires a logged-in session and a dataSourceId GUID. It builds paging and filter
 * settings in CreateQueryParameters, asks the data value service for matching items and returns
 * them, passing the total match count as X-Total-Count. A SessionIsNotLoggedIn ApiException gives
 * NotAvailable, and any other ApiException gives a 500 with its error code as a header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Text;

using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;

using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Serialization;
using TalraLio.Core;
using TalraLio.NetCommon;
using TalraLio.Shared.WebBrowserControl;

using API = TalraLio.Client.API.Model;
using Rest = TalraLio.Rest.Client.Org;
using TalraLio.Rest.Client.Tasks;
using TalraLio.Rest.Client.Tasks.Queries;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Model;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class DataSourceHandler : RequestHandlerBase
    {
        private readonly IDataValueService _dataValueService;

        public DataSourceHandler(IUnityContainer container)
            : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            _dataValueService = Session.GetService<IDataValueService>();
        }

        public override HttpMethod[] Methods => new[] { HttpMethod.Get };

        public override string UriMatch { get; set; } = @"https?://local.talralio.com.*/datasources.*";

        /// <summary>
        /// Pages are numbered from 1. These two values are the fallbacks handed to GetValue when
        /// page or pageSize is absent.
        /// </summary>
        public static int FirstPage => 1;
        public static int DefaultPageSize => 30;

        private static class QueryParamKeys
        {
            public const string SearchTerm = "searchTerm";
            public const string Page = "page";
            public const string PageSize = "pageSize";
            public const string DataSourceId = "dataSourceId";
            public const string ParentFilter = "parentFilter";
        }

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            // This check runs before the query string is read, so a logged-out session gets
            // NotAvailable even when dataSourceId is missing.
            if (Session.SessionInfo.State != Client.API.Comms.Session.States.State.LoggedIn)
            {
                return NotAvailable();
            }

            var queryString = request.ParseQueryString();

            // When TryGetValue fails for dataSourceId, an ArgumentException is thrown outside the
            // try, so no error-code header is set for it.
            if (!queryString.TryGetValue<Guid>(QueryParamKeys.DataSourceId, out var dataSourceId))
            {
                throw new ArgumentException("Missing dataSourceId", nameof(request));
            }

            try
            {
                var queryParam = CreateQueryParameters(request);
                // An empty string is supplied as the fallback for parentFilter, and the value is
                // passed on to the service as read.
                var parentFilter = queryString.GetValue(QueryParamKeys.ParentFilter, () => string.Empty);

                var result = await _dataValueService.GetValuesWithSearch(dataSourceId, queryParam, parentFilter);

                // X-Total-Count carries the full match count while the body holds only this page's
                // items, letting the page work out how many pages exist.
                // Access-Control-Expose-Headers makes that header readable to script.
                var responseHeaders = new Dictionary<string, string>
                {
                    ["Access-Control-Expose-Headers"] = string.Join(", ", new[] { "X-Total-Count" }),
                    ["X-Total-Count"] = result.TotalCount.ToString()
                };

                Webview2Settings.SetCoreWebView2Headers(responseHeaders);

                return CreateOkStream(result.Items);
            }
            catch (ApiException ex) when (ex.ErrorCode == ErrorCode.SessionIsNotLoggedIn)
            {
                return NotAvailable();
            }
            catch (ApiException ex)
            {
                var headers = new Dictionary<string, string>
                {
                    ["Access-Control-Expose-Headers"] = string.Join(", ", new[] { "X-Application-Error-Code" }),
                    ["X-Application-Error-Code"] = ((int)ex.ErrorCode).ToString()
                };

                Webview2Settings.SetCoreWebView2Headers(headers);
                return WebResourceResponse.Create(System.Net.HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Skip is (page - 1) * pageSize. Page 3 with pageSize 30 skips 60 items and takes 30, and
        /// page 1 skips none.
        /// </summary>
        private FilteredQueryParameters CreateQueryParameters(IWebResourceRequest request)
        {
            var queryString = request.ParseQueryString();

            var page = queryString.GetValue(QueryParamKeys.Page, () => FirstPage);
            var pageSize = queryString.GetValue(QueryParamKeys.PageSize, () => DefaultPageSize);

            StringBuilder builder = new StringBuilder();
            // For searchTerm O'Brien the filter becomes id ct 'O''Brien' or value ct 'O''Brien'.
            // Without a searchTerm the filter is an empty string.
            if (queryString.TryGetValue<string>(QueryParamKeys.SearchTerm, out var searchValue))
            {
                builder.Append("id ct '" + Escape(searchValue) + "'");
                builder.Append(" or ");
                builder.Append("value ct '" + Escape(searchValue) + "'");
            }

            return new FilteredQueryParameters
            {
                UserId = Session.UserId,
                Limit = pageSize,
                Skip = (page - 1) * pageSize,
                Filter = builder.ToString()
            };
        }

        /// <summary>
        /// Doubles each single quote, so a term that contains one cannot close the quoted literal
        /// early.
        /// </summary>
        private static string Escape(string value) => value.Replace("'", "''");
    }
}
