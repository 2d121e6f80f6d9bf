/*
 * Answers GET requests from the embedded web view for work types suggested for a task and user,
 * paged through the work-type service. Handle takes the task GUID from the second path segment,
 * and the user GUID, page and pageSize from the query string. It throws InvalidOperationException
 * when either GUID does not parse. The items are returned as an OK stream with the total in an
 * X-Total-Count header, and a missing result or item list gives not found. Network errors give
 * not-available, and other API errors give status 500 with the numeric error code exposed in a
 * header.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Core;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace TalraLio.Module.Tasks.Interceptors 
{
    internal class GetSuggestedWorkTypesHandler : RequestHandlerBase
    {
        private readonly IWorkTypeService _workTypeService;
        public override string UriMatch { get; set; } = "https?://local.talralio.com.*/suggested-worktypes.*";

        public GetSuggestedWorkTypesHandler(IUnityContainer container) : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            _workTypeService = Session.GetService<IWorkTypeService>();
        }

        private static class QueryParamKeys
        {
            public const string Page = "page";
            public const string PageSize = "pageSize";
            public const string UserId = "userId";
        }

        public override HttpMethod[] Methods => new[] { HttpMethod.Get };

        public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            if (webMethodMatch == HttpMethod.Get && Regex.IsMatch(uriToMatch.ToString(), UriMatch) &&
                uriToMatch.Segments.Length >= 3)
                return this;

            return null;
        }

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            if (request.Uri.Segments.Count() < 3)
            {
                return null;
            }

            NameValueCollection nameValueCollection = request.ParseQueryString();
            // The task ID segment is only trimmed of its trailing slash; it is not percent-decoded
            // before parsing.
            string taskId = request.Uri.Segments[2].TrimEnd('/');
            if (!Guid.TryParse(taskId, out Guid id))
            {
                throw new InvalidOperationException("Cannot parse task ID '" + taskId + "' to GUID.");
            }

            string userId = nameValueCollection.GetValue<string>(QueryParamKeys.UserId);
            // The user ID is checked after the task ID, so a request where both are invalid
            // reports the task ID.
            if (!Guid.TryParse(userId, out Guid user))
            {
                throw new InvalidOperationException("Cannot parse user ID '" + userId + "' to GUID.");
            }

            int page = nameValueCollection.GetValue<int>(QueryParamKeys.Page);
            int pageSize = nameValueCollection.GetValue<int>(QueryParamKeys.PageSize);
            // Page 2 with pageSize 10 gives offset (2 - 1) * 10 = 10, the first item of the second
            // page.
            int offset = (page - 1) * pageSize;
            try
            {
                var workTypes = await _workTypeService.GetSuggestedWorkTypesAsync(id, user, offset, pageSize).ConfigureAwait(false);
                // Both a null result and a null item list give not found. An empty list still
                // passes and is returned with its count.
                if(null == workTypes || workTypes.Items == null)
                   return NotFound();

                // Make results available for consumption by front-end script (via executeScript)
                var headers = new System.Collections.Generic.Dictionary<string, string>
                {
                   { "Access-Control-Expose-Headers", string.Join(", ", new [] { "X-Total-Count" }) },
                   { "X-Total-Count", workTypes.TotalCount.ToString() }
                };
                Webview2Settings.SetCoreWebView2Headers(headers);
                return CreateOkStream(workTypes.Items);
            }
            catch (ApiException e) when (e.ErrorCode == Core.ErrorCode.NetworkError)
            {
                return NotAvailable();
            }
            catch (ApiException e)
            {
                // Make results available for consumption by front-end script (via executeScript)
                var headers = new System.Collections.Generic.Dictionary<string, string>
                {
                    { "Access-Control-Expose-Headers", "X-Application-Error-Code" },
                    { "X-Application-Error-Code", ((int) e.ErrorCode).ToString() }
                };
                Webview2Settings.SetCoreWebView2Headers(headers);
                return WebResourceResponse.Create(HttpStatusCode.InternalServerError);
            }
        }
    }
}
