/*
 * Serves GET requests for the workflow collection: either one workflow picked by an "id" query
 * parameter, or a paged list for an author that can be filtered by name. Match accepts only the
 * bare collection path, which leaves step URLs to the step handler. Both branches publish
 * X-Total-Count through Webview2Settings before returning converted models. The list branch also
 * drops the custom destination workflow and lowers the total to match, and API errors map to
 * NotAvailable or an error-code header with 500.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Core;
using TalraLio.NetCommon;
using TalraLio.Rest.Client.Tasks.Queries;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Workflow = TalraLio.Client.API.Model.Workflow;
using WorkflowModel = TalraLio.Module.Tasks.Models.Workflow;

namespace TalraLio.Module.Tasks.Interceptors
{
    /// <summary>
    /// Provides a handler to intercept requests for workflows.
    /// </summary>
    internal class GetWorkflowsHandler : RequestHandlerBase
    {
        public static int FirstPage => 1;

        public static int DefaultPageSize => 10;

        public static class QueryParamKeys
        {
            public const string SearchTerm = "searchTerm";

            public const string AuthorId = "authorId";

            public const string Page = "page";

            public const string WorkflowId = "id";

            public const string PageSize = "pageSize";
        }

        private readonly IWorkflowService _workflowService;

        private readonly IModelConverter _modelConverter;

        /// <inheritdoc />
        public GetWorkflowsHandler(IUnityContainer container) : base(
            container.Resolve<ISession>(),
            container.Resolve<IJsonSerializer>())
        {
            _workflowService = Session.GetService<IWorkflowService>();
            // Construction fails with an ArgumentException when no converter can be resolved.
            _modelConverter = container.Resolve<IModelConverter>() ?? throw new ArgumentException($"{nameof(_modelConverter)}");
        }

        /// <inheritdoc />
        public override string UriMatch { get; set; } = "https?://local.talralio.com/workflows.*";

        /// <inheritdoc />
        public override HttpMethod[] Methods => new[] { HttpMethod.Get };

        public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            // Fewer than three segments means only "/workflows" itself, whose segments are "/" and
            // "workflows". "/workflows/x" has three and is rejected, and the query string does not
            // count as a segment.
            if (webMethodMatch == HttpMethod.Get
                && Regex.IsMatch(uriToMatch.ToString(), UriMatch)
                && uriToMatch.Segments.Length < 3)
            {
                return this;
            }

            return null;
        }

        /// <inheritdoc />
        public override async Task<WebResourceResponse> Handle(
            IWebResourceRequest request,
            JsonSerializer jsonSerializer)
        {
            try
            {
                // An id that is missing or not a GUID raises no error; the request falls back to
                // the list query.
                if (HasWorkflowIdFilter(request, out var workflowId))
                {
                    return await GetWorkflowAsync(workflowId);
                }

                return await GetWorkflowsAsync(request);
            }
            catch (ApiException ex) when (ex.ErrorCode == ErrorCode.AuthError)
            {
                return NotAvailable();
            }
            catch (ApiException ex) when (ex.ErrorCode != ErrorCode.AuthError)
            {
                var headers = new Dictionary<string, string>
                {
                    { "Access-Control-Expose-Headers", string.Join(", ", "X-Application-Error-Code") },
                    { "X-Application-Error-Code", ((int)ex.ErrorCode).ToString() }
                };
                Webview2Settings.SetCoreWebView2Headers(headers);

                return WebResourceResponse.Create(HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Returns true only when "id" is present and parses as a GUID; otherwise workflowId stays
        /// Guid.Empty.
        /// </summary>
        private static bool HasWorkflowIdFilter(IWebResourceRequest request, out Guid workflowId)
        {
            workflowId = Guid.Empty;
            var queryStringValues = request.ParseQueryString();

            var hasValue = queryStringValues.TryGetValue<string>(
                QueryParamKeys.WorkflowId,
                out var workflowIdStr);

            if (hasValue && Guid.TryParse(workflowIdStr, out var validWorkflowId))
            {
                workflowId = validWorkflowId;
                return true;
            }
            return false;
        }

        private async Task<WebResourceResponse> GetWorkflowAsync(Guid workflowId)
        {
            var workflow = await _workflowService.GetWorkflowAsync(workflowId).ConfigureAwait(false);

            // A single-workflow lookup always reports a total of 1.
            var headers = new Dictionary<string, string>
            {
                { "Access-Control-Expose-Headers", string.Join(", ", "X-Total-Count") },
                { "X-Total-Count", $"1" }
            };

            Webview2Settings.SetCoreWebView2Headers(headers);

            return CreateOkStream(new[] 
            { 
                _modelConverter.Convert(workflow) 
            });
        }

        private async Task<WebResourceResponse> GetWorkflowsAsync(IWebResourceRequest request)
        {
            var parameters = CreateQueryParameters(request);
            var workflows = await _workflowService.GetWorkflowsAsync(parameters).ConfigureAwait(false);

            // The total sent below must agree with the filtered items, which is why it is taken
            // after this adjustment.
            workflows = RemoveCustomDestination(workflows);

            var headers = new Dictionary<string, string>
            {
                { "Access-Control-Expose-Headers", string.Join(", ", "X-Total-Count") },
                { "X-Total-Count", $"{workflows.TotalCount}" }
            };
            Webview2Settings.SetCoreWebView2Headers(headers);

            return CreateOkStream(workflows.Items.Select(_modelConverter.Convert));
        }

        /// <summary>
        /// Drops the workflow whose ID equals PelriRo.Workflows.CustomDestination and lowers
        /// TotalCount by one, so 12 items with total 25 become 11 with total 24. When that workflow
        /// is absent, the same result object is returned.
        /// </summary>
        private static QueryResult<Workflow> RemoveCustomDestination(QueryResult<Workflow> response)
        {
            if (response.Items.Any(x => x.Id == PelriRo.Workflows.CustomDestination))
            {
                return new QueryResult<Workflow>
                    (
                    response.Items.Where(x => x.Id != PelriRo.Workflows.CustomDestination).ToArray(),
                    response.TotalCount - 1
                );
            }

            return response;
        }

        private FilteredQueryParameters CreateQueryParameters(IWebResourceRequest request)
        {
            var queryStringValues = request.ParseQueryString();

            // Page is 1-based: page 2 with size 10 gives skip 10, and no parameters give skip 0
            // with limit 10.
            var page = queryStringValues.GetValue(QueryParamKeys.Page, defaultValueFactory: () => FirstPage);

            var pageSize = queryStringValues.GetValue(QueryParamKeys.PageSize, defaultValueFactory: () => DefaultPageSize);

            var filter = new StringBuilder();

            if (queryStringValues.TryGetValue<string>(QueryParamKeys.SearchTerm, out var searchTerm))
            {
                // Builds a "ct" filter on name and doubles any single quote in the term, so
                // O'Brien becomes name ct 'O''Brien'. A present but null term yields name ct ''.
                filter.Append($"name ct '{searchTerm?.Replace("'", "''")}'");
            }

            Guid authorId;
            // The author comes from the authorId parameter, or else from the session's user. With
            // neither, an InvalidOperationException is thrown; it is not an ApiException, so
            // Handle's catch clauses do not handle it.
            if (queryStringValues.TryGetValue<Guid>(QueryParamKeys.AuthorId, out var authorIdStr))
            {
                authorId = authorIdStr;
            }
            else if (Session.UserId != Guid.Empty)
            {
                authorId = Session.UserId;
            }
            else
            {
                throw new InvalidOperationException($"Cannot parse author ID '{authorIdStr}' to GUID.");
            }

            return new FilteredQueryParameters
            {
                UserId = authorId,
                Limit = pageSize,
                Skip = (page - 1) * pageSize,
                Filter = filter.ToString()
            };
        }
    }
}
