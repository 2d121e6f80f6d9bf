/*
 * Handles PUT requests from the embedded page that mark a work type as a favourite for a user.
 * Both IDs are taken from fixed URL path positions and must parse as GUIDs. They are then passed
 * to the work type service obtained from the session when the handler is built, and the request is
 * answered with 204 No Content.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Core;
using TalraLio.Rest.Client.Tasks.Queries;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class PutFavouriteWorkTypeHandler : RequestHandlerBase
    {
        private readonly IWorkTypeService _workTypeService;

        public override string UriMatch { get; set; } = @"https?://local.talralio.com.*favourites/worktypes.*";

        public override HttpMethod[] Methods => new[] { HttpMethod.Put };

        public PutFavouriteWorkTypeHandler(IUnityContainer container) : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            _workTypeService = Session.GetService<IWorkTypeService>();
        }

        public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            if (webMethodMatch == HttpMethod.Put && Regex.IsMatch(uriToMatch.ToString(), UriMatch) && uriToMatch.Segments.Length >= 6)
                return this;

            return null;
        }

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            if (request.Uri.Segments.Count() < 6)
            {
                return null;
            }

            var userId = request.Uri.Segments[2].TrimEnd('/');
            var workTypeId = request.Uri.Segments[5].TrimEnd('/');

            // A bad ID throws rather than returning a 400 response, so the failure surfaces as an
            // exception from Handle.
            if (!Guid.TryParse(userId, out var guidUserId))
            {
                throw new InvalidOperationException("Cannot parse user ID '" + userId + "' to GUID.");
            }

            if (!Guid.TryParse(workTypeId, out var guidWorkTypeId))
            {
                throw new InvalidOperationException("Cannot parse work type ID '" + workTypeId + "' to GUID.");
            }

            var queryForFavouriteWorkType = new WorktypeFavouriteRequest { UserId = guidUserId };

            // The work type ID goes as its own argument, while the user ID travels inside the
            // request object.
            await _workTypeService.SetFavouriteWorktypeAsync(guidWorkTypeId, queryForFavouriteWorkType).ConfigureAwait(false);

            return NoContent();
        }
    }
}
