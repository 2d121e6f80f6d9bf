/*
 * Returns a form definition as JSON for the form instance whose ID is the last segment of a
 * /forms/<id> URL. Match accepts only GET requests with exactly three path segments. Handle parses
 * the ID and fetches the definition from the form service on a worker thread. ApiExceptions are
 * mapped to a not-available response or to a 500 that carries the error code.
 */
using System;
using System.Runtime.InteropServices;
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
    internal class GetFormHandler : RequestHandlerBase
    {
        public override HttpMethod[] Methods => new[] { HttpMethod.Get };

        public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            if (webMethodMatch == HttpMethod.Get && Regex.IsMatch(uriToMatch.ToString(), UriMatch))
            {
                if (uriToMatch.Segments.Length == 3)
                {
                    return this;
                }
            }

            return null;
        }

        public override string UriMatch { get; set; } = @"https?://local.talralio.com/forms.*";
        private readonly IFormService _formService;

        public GetFormHandler(IUnityContainer container)
            : base(
                container.Resolve<ISession>(),
                container.Resolve<IJsonSerializer>()
            )
        {
            _formService = Session.GetService<IFormService>();
        }

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            var segmentCount = request.Uri.Segments.Length;

            if (segmentCount < 3)
            {
                return null;
            }

            // TrimEnd drops a trailing slash, so "<id>/" and "<id>" parse the same.
            var formInstanceId = request.Uri.Segments[2].TrimEnd('/');

            try
            {
                var deviceStatus = await Task.Run(() =>
                {
                    // Only ApiException is caught below; a segment that is not a GUID makes
                    // Guid.Parse throw FormatException, which leaves Handle uncaught.
                    return _formService.GetFormDefinitionJsonByInstanceId(Guid.Parse(formInstanceId));
                });

                return CreateOkStream(deviceStatus);
            }
            catch(ApiException e) when (e.ErrorCode == ErrorCode.AddInCommunications)
            {
                // Add-in communication failures are reported as not available; other ApiExceptions
                // get a 500 with the numeric code in X-Application-Error-Code.
                return NotAvailable();
            }
            catch (ApiException e)
            {
                var headers = new System.Collections.Generic.Dictionary<string, string>
                {
                    { "Access-Control-Expose-Headers", string.Join(", ", "X-Application-Error-Code") },
                    { "X-Application-Error-Code", ((int)e.ErrorCode).ToString() },
                };
                Webview2Settings.SetCoreWebView2Headers(headers);

                return WebResourceResponse.Create(System.Net.HttpStatusCode.InternalServerError);
            }
        }
    }
}
