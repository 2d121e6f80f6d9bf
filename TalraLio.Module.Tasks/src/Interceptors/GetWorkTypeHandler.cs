/*
 * Serves GET requests for a single work type, addressed as /worktype/{id}, inside the embedded web
 * view. Match accepts only GET URLs that match UriMatch and have at least three path segments,
 * which leaves the bare /worktype list URL to GetWorkTypesHandler. Handle parses the third segment
 * as a GUID and loads the work type through the session's work type service. It returns the work
 * type as JSON, a 404 when the service returns null, or an error response built from an
 * ApiException.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Common;
using TalraLio.Client.API.Mapping;
using TalraLio.Client.API.Model.Profiling;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Core;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class GetWorkTypeHandler : RequestHandlerBase
    {
        public override HttpMethod[] Methods { get; } = new[] { HttpMethod.Get };

        public override IWebViewRequestInterceptor? Match(
            Uri uriToMatch,
            HttpMethod webMethodMatch)
        {
            if (webMethodMatch == HttpMethod.Get
                && Regex.IsMatch(uriToMatch.ToString(), UriMatch)
                && uriToMatch.Segments.Length >= 3)
            {
                return this;
            }

            return null;
        }

        public override string UriMatch { get; set; } = @"https?://local.talralio.com/worktype.*";

        private readonly IWorkTypeService _workTypeService;

        public GetWorkTypeHandler(IUnityContainer container)
            : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            // The service is taken from the session rather than the container, and a null result
            // stops construction with a configuration error.
            _workTypeService = Session.GetService<IWorkTypeService>() ?? throw new ConfigurationErrorsException($"{nameof(_workTypeService)} cannot be null");
        }

        public override async Task<WebResourceResponse?> Handle(
            IWebResourceRequest request,
            JsonSerializer jsonSerializer)
        {
            if (request.Uri.Segments.Length < 3) return null;

            var idUrlSegment = request.Uri.Segments[2].TrimEnd('/');
            // A segment that is not a GUID throws InvalidOperationException outside the try block,
            // so this method does not turn it into an HTTP response.
            if (!Guid.TryParse(idUrlSegment, out var workTypeId))
            {
                throw new InvalidOperationException($"Cannot parse passed ID '{idUrlSegment}' to GUID.");
            }

            try
            {
                var workType = await _workTypeService.GetWorkTypeAsync(workTypeId).ConfigureAwait(false);
                if (workType == null)
                {
                    return NotFound();
                }

                return CreateOkStream(workType);
            }
            catch (ApiException e)
            {
                Logger.Error(e, e.Message);
                // ServiceUnavailable maps to NotAvailable. Every other ApiException becomes a 500
                // whose numeric error code goes in X-Application-Error-Code, and that header is
                // listed in Access-Control-Expose-Headers so page script can read it.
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
    }
}
