/*
 * Returns one page of a user's favourite work types for a given usage. Match accepts GET URLs that
 * fit the pattern and have at least three path segments. Handle reads the user ID from the third
 * segment and turns the 1-based page into an offset. It then queries the work-type service and
 * returns the items, with the total in X-Total-Count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    internal class GetFavouriteWorkTypesHandler : RequestHandlerBase
    {
        private static class QueryParamKeys
        {
            public const string Usage = "usage";
            public const string Page = "page";
            public const string PageSize = "pageSize";
        }

        private readonly IWorkTypeService _workTypeService;

        public override HttpMethod[] Methods => new[] { HttpMethod.Get };

        public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            if (webMethodMatch == HttpMethod.Get && Regex.IsMatch(uriToMatch.ToString(), UriMatch))
            {
                // Uri.Segments counts the leading "/" as a segment, so three means at least two
                // path parts after the host; Handle relies on Segments[2] existing.
                if (uriToMatch.Segments.Length >= 3)
                {
                    return this;
                }
            }

            return null;
        }

        public override string UriMatch { get; set; } = @"https?://local.talralio.com.*favourites/worktypes.*";

        public GetFavouriteWorkTypesHandler(IUnityContainer container)
            : base(
                container.Resolve<ISession>(),
                container.Resolve<IJsonSerializer>()
            )
        {
            _workTypeService = Session.GetService<IWorkTypeService>();
        }

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            var segmentCount = request.Uri.Segments.Count();
            if (segmentCount < 3)
            {
                // Repeats Match's check so Handle does not index past the end of a shorter URI.
                return null;
            }

            var query = request.ParseQueryString();

            // For a path /a/<guid>/favourites/worktypes, Segments is "/", "a/", "<guid>/", and so
            // on; the trailing slash is trimmed and percent-escapes are decoded before parsing.
            var userId = Uri.UnescapeDataString(request.Uri.Segments[2].TrimEnd('/'));

            if (!Guid.TryParse(userId, out Guid userIdGuid))
            {
                // A non-GUID user ID is not caught here, so it leaves Handle as an exception
                // rather than as an HTTP error response.
                throw new InvalidOperationException($"Cannot parse user ID '{userId}' to GUID.");
            }

            var usage = query.GetValue<WorkTypeUsage>(QueryParamKeys.Usage);
            var page = query.GetValue<int>(QueryParamKeys.Page);
            var pageSize = query.GetValue<int>(QueryParamKeys.PageSize);
            // Page is 1-based: page 3 with pageSize 10 gives offset (3-1)*10 = 20, and page 1
            // gives offset 0.
            var offset = (page-1) * pageSize;

            var workTypes = await _workTypeService.GetFavouriteWorkTypesAsync(userIdGuid, usage, offset, pageSize).ConfigureAwait(false);

            var headers = new Dictionary<string, string>
            {
                { "Access-Control-Expose-Headers", string.Join(", ", "X-Total-Count") },
                { "X-Total-Count", workTypes.TotalCount.ToString() }
            };

            Webview2Settings.SetCoreWebView2Headers(headers);

            return CreateOkStream(workTypes.Items);
        }
    }
}
