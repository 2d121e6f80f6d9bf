/*
 * Serves one page of email inbox mappings to the web view. The page number and size come from the
 * query string, and the work-type service returns that page. Its total count goes back in an
 * X-Total-Count header that page script is allowed to read.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class GetEmailInboxMappingsHandler : RequestHandlerBase
    {
        public static class QueryParamKeys
        {
            public const string Page = "page";
            public const string PageSize = "pageSize";
        }

        public override HttpMethod[] Methods => new[] { HttpMethod.Get };
        public override string UriMatch { get; set; } = @"https?://local.talralio.com.*email/inboxes.*";

        private readonly IWorkTypeService _workTypeService;

        public static int FirstPage { get; } = 1;
        public static int DefaultPageSize { get; } = 10;

        public GetEmailInboxMappingsHandler(IUnityContainer container)
            : base(
                container.Resolve<ISession>(),
                container.Resolve<IJsonSerializer>()
            )
        {
            _workTypeService = Session.GetService<IWorkTypeService>();
        }

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            var query = request.ParseQueryString();

            // The lambdas supply the fallback values from FirstPage and DefaultPageSize, which are
            // page 1 and 10 items per page.
            var page = query.GetValue(QueryParamKeys.Page, () => FirstPage);
            var pageSize = query.GetValue(QueryParamKeys.PageSize, () => DefaultPageSize);

            // Page and page size are passed on unchanged; unlike the favourites handler, this
            // handler computes no offset.
            var emailInboxMappings = await _workTypeService.GetEmailInboxMappings(page, pageSize);

            // X-Total-Count carries the full count so the client can page without fetching every
            // item, and the expose header makes it readable across origins.
            var headers = new Dictionary<string, string>
            {
                { "Access-Control-Expose-Headers", string.Join(", ", "X-Total-Count") },
                { "X-Total-Count", emailInboxMappings.TotalCount.ToString() }
            };

            Webview2Settings.SetCoreWebView2Headers(headers);

            return CreateOkStream(emailInboxMappings);
        }
    }
}
