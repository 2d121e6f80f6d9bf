/*
 * Handles DELETE requests that remove a work type from a user's favourites. Match accepts only
 * DELETE URIs that fit UriMatch and have at least three path segments. Handle then reads the user
 * GUID from segment 2 and the work type GUID from segment 5, and calls the work type service to
 * unfavourite it. Success returns NoContent, SessionIsNotLoggedIn returns NotAvailable, and other
 * ApiExceptions return a 500 with an error-code header.
 */
using TalraLio.Client.API.Serialization;
using TalraLio.Shared.WebBrowserControl;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalraLio.Core;
using TalraLio.Client.API;
using Unity;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Rest.Client.Tasks.Queries;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class DeleteFavouriteWorkTypeHandler : RequestHandlerBase
    {
        private readonly IWorkTypeService _workTypeService;

        public DeleteFavouriteWorkTypeHandler(IUnityContainer container)
            : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            _workTypeService = Session.GetService<IWorkTypeService>();
        }

        public override HttpMethod[] Methods => new[] { HttpMethod.Delete };

        public override string UriMatch { get; set; } = @"https?://local.talralio.com.*/favourites/worktypes.*";

        /// <summary>
        /// Returning this claims the request; returning null means no match, so URIs with fewer
        /// than three segments are left to other handlers.
        /// </summary>
        public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            if (webMethodMatch == HttpMethod.Delete && Regex.IsMatch(uriToMatch.ToString(), UriMatch) && uriToMatch.Segments.Length >= 3)
            {
                return this;
            }

            return null;
        }

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            // Repeats Match's segment check. With fewer than three segments, Handle returns null
            // instead of a response.
            if (request.Uri.Segments.Count() < 3)
            {
                return null;
            }

            var segments = request.Uri.Segments;
            var userStr = Uri.UnescapeDataString(segments[2].TrimEnd('/'));
            // With five or fewer segments the work type string is empty, which fails the GUID
            // parse below.
            var workTypeStr = Uri.UnescapeDataString((segments.Count() > 5) ? segments[5].TrimEnd('/') : "");

            // Both parse failures throw InvalidOperationException outside the try, so they get no
            // error-code header.
            if (!Guid.TryParse(userStr, out var userGuid))
            {
                throw new InvalidOperationException("Cannot parse user ID '" + userStr + "' to GUID.");
            }

            if (!Guid.TryParse(workTypeStr, out var workTypeGuid))
            {
                throw new InvalidOperationException("Cannot parse work type ID '" + workTypeStr + "' to GUID.");
            }

            var parameters = new WorktypeFavouriteRequest
            {
                UserId = userGuid,
            };

            try
            {
                await _workTypeService.UnfavouriteWorktypeAsync(workTypeGuid, parameters);
            }
            catch (ApiException ex)
            {
                if (ex.ErrorCode == ErrorCode.SessionIsNotLoggedIn)
                {
                    return NotAvailable();
                }

                // The ErrorCode's integer value goes in X-Application-Error-Code, which the expose
                // header makes readable to page script.
                var headers = new Dictionary<string, string>
                {
                    ["Access-Control-Expose-Headers"] = "X-Application-Error-Code",
                    ["X-Application-Error-Code"] = ((int)ex.ErrorCode).ToString()
                };

                Webview2Settings.SetCoreWebView2Headers(headers);
                return WebResourceResponse.Create(System.Net.HttpStatusCode.InternalServerError);
            }

            return NoContent();
        }
    }
}
