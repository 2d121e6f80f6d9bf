/*
 * Answers GET requests from the embedded web view for a user's most recently used work types by
 * calling the work-type service. Match accepts a GET whose URI fits UriMatch and has at least
 * three path segments. Handle then reads the user GUID from the second path segment, and usage,
 * page and pageSize from the query string. It turns the 1-based page into an offset for
 * GetRecentWorkTypesAsync and returns the items as an OK stream, with the total count in an
 * X-Total-Count header. Network errors become a not-available response, and other API errors
 * become status 500 with the numeric error code in a header.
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
using TalraLio.NetCommon;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace TalraLio.Module.Tasks.Interceptors 
{
    internal class GetRecentWorkTypesHandler : RequestHandlerBase
    {
        private readonly IWorkTypeService _workTypeService;
        /// <summary>
        /// The trailing ".*" lets a query string such as "?usage=...&amp;page=..." follow
        /// "worktypes" without breaking the match.
        /// </summary>
        public override string UriMatch { get; set; } = "https?://local.talralio.com/.*/mru/worktypes.*";

        public GetRecentWorkTypesHandler(IUnityContainer container) : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            _workTypeService = Session.GetService<IWorkTypeService>();
        }

        private static class QueryParamKeys
        {
            public const string Usage = "usage";
            public const string Page = "page";
            public const string PageSize = "pageSize";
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
            // Segments keep their trailing slash and percent-encoding, so "{guid}/" is trimmed and
            // decoded before parsing. A value that is not a GUID raises InvalidOperationException
            // instead of producing an error response.
            string userId = Uri.UnescapeDataString(request.Uri.Segments[2].TrimEnd('/'));
            if (!Guid.TryParse(userId, out Guid id))
            {
                throw new InvalidOperationException("Cannot parse user ID '" + userId + "' to GUID.");
            }

            WorkTypeUsage usage = nameValueCollection.GetValue<WorkTypeUsage>(QueryParamKeys.Usage);
            int page = nameValueCollection.GetValue<int>(QueryParamKeys.Page);
            int pageSize = nameValueCollection.GetValue<int>(QueryParamKeys.PageSize);
            // Pages are 1-based: page 3 with pageSize 20 gives offset (3 - 1) * 20 = 40, so the
            // service skips the first 40 entries.
            int offset = (page - 1) * pageSize;
            try
            {
                var workTypes = await _workTypeService.GetRecentWorkTypesAsync(id, usage, offset, pageSize).ConfigureAwait(false);
                if(null == workTypes || workTypes.Items  == null)
                    return NotFound();

                // Make results available for consumption by front-end script (via executeScript)
                var headers = new System.Collections.Generic.Dictionary<string, string> {
                   { "Access-Control-Expose-Headers", string.Join(", ", new [] { "X-Total-Count" }) },
                   { "X-Total-Count", workTypes.TotalCount.ToString() }
                };
                Webview2Settings.SetCoreWebView2Headers(headers);
                return CreateOkStream(workTypes.Items);
            }
            catch (ApiException e) when (e.ErrorCode == Core.ErrorCode.NetworkError)
            {
                // The filtered clause is tried first, so network errors map to not-available and
                // only the remaining API errors reach the 500 branch below.
                return NotAvailable();
            }
            catch (ApiException e)
            {
                // Make results available for consumption by front-end script (via executeScript)
                var headers = new System.Collections.Generic.Dictionary<string, string> {
                  { "Access-Control-Expose-Headers", "X-Application-Error-Code" },
                  { "X-Application-Error-Code", ((int) e.ErrorCode).ToString() }
                };
                Webview2Settings.SetCoreWebView2Headers(headers);
                return WebResourceResponse.Create(HttpStatusCode.InternalServerError);
            }
        }
    }
}
