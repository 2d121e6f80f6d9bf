/*
 * Serves GET requests for a single workflow step, addressed as
 * /workflows/{workflowId}/steps/{stepId}?authorId={id}. Handle reads both IDs from fixed path
 * positions and the author from the query, and answers BadRequest for any of them that is not a
 * GUID. It then asks the workflow service for the step. A missing step gives 404 and a found one
 * its bytes with status 200, while API errors follow the NotAvailable or error-code-header
 * convention.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Core;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace TalraLio.Module.Tasks.Interceptors
{
    /// <summary>
    /// Provides a handler to intercept requests for workflows.
    /// </summary>
    internal class GetWorkflowStepHandler : RequestHandlerBase
    {
        private readonly IWorkflowService _workflowService;

        /// <inheritdoc />
        public GetWorkflowStepHandler(IUnityContainer container) : base(
            container.Resolve<ISession>(),
            container.Resolve<IJsonSerializer>())
        {
            _workflowService = Session.GetService<IWorkflowService>();
        }

        /// <inheritdoc />
        public override string UriMatch { get; set; } = "https?://local.talralio.com/workflows.*steps.*";

        /// <inheritdoc />
        public override HttpMethod[] Methods => new[] { HttpMethod.Get };

        /// <inheritdoc />
        public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            // Requires at least five URI segments. For /workflows/a/steps/b these are "/",
            // "workflows/", "a/", "steps/" and "b", so shorter paths such as the bare collection
            // are left to other handlers.
            if (webMethodMatch == HttpMethod.Get
                && Regex.IsMatch(uriToMatch.ToString(), UriMatch)
                && uriToMatch.Segments.Length >= 5)
            {
                return this;
            }

            return null;
        }

        /// <inheritdoc />
        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            // The segment check is repeated because indexes 2 and 4 are read below; a short URI
            // gets null instead of an out-of-range exception.
            if (request.Uri.Segments.Count() < 5)
            {
                return null;
            }

            // Segment 2 holds the workflow ID and segment 4 the step ID. TrimEnd strips the
            // trailing slash that Uri.Segments keeps on every segment but the last.
            var workFlowIdSegment = request.Uri.Segments[2].TrimEnd('/'); // '/workflows/2f6cc9ee-dc28-49c2-8016-8b0888a69355/steps/101?authorId=69ca962c-7f5f-46da-b72e-175635854e46'
            var stepIdSegment = request.Uri.Segments[4].TrimEnd('/'); // '/workflows/2f6cc9ee-dc28-49c2-8016-8b0888a69355/steps/101?authorId=69ca962c-7f5f-46da-b72e-175635854e46'
            // Only pairs that split into exactly two parts on '=' count, the key is compared
            // ignoring case, and the first match wins. Values are used as written, without URL
            // decoding, and a missing authorId leaves null, which fails the GUID check below.
            var sender = request.Uri.Query // '/workflows/2f6cc9ee-dc28-49c2-8016-8b0888a69355/steps/101?authorId=69ca962c-7f5f-46da-b72e-175635854e46'
                .TrimStart('?')
                .Split('&')
                .Select(q => q.Split('='))
                .Where(kv => kv.Length == 2 && string.Equals(kv[0], "authorId", StringComparison.OrdinalIgnoreCase)) // must be in same format as in GetWorkflowsHandler
                .Select(kv => kv[1])
                .FirstOrDefault();

            if (!Guid.TryParse(workFlowIdSegment, out var workflowId))
            {
                return BadRequest($"Cannot parse passed ID '{workFlowIdSegment}' to GUID.");
            }

            if (!Guid.TryParse(stepIdSegment, out var stepId))
            {
                return BadRequest($"Cannot parse passed ID '{stepIdSegment}' to GUID.");
            }

            if (!Guid.TryParse(sender, out var authorId))
            {
                return BadRequest($"Cannot parse passed ID '{sender}' to GUID.");
            }

            try
            {
                var workflowStep = await _workflowService.GetWorkflowStepAsync(workflowId, stepId, authorId).ConfigureAwait(false);

                // A null result from the service is reported as 404 rather than as an empty 200.
                if (workflowStep is null)
                {
                    return NotFound();
                }

                // The bytes from GetBytes are wrapped in a MemoryStream and returned with null for
                // the headers argument.
                var stream = new MemoryStream(GetBytes(workflowStep));

                return WebResourceResponse.Create(HttpStatusCode.OK, stream, null);
            }
            catch (ApiException ex)
            {
                if (ex.ErrorCode == ErrorCode.AuthError)
                {
                    return NotAvailable();
                }

                var headers = new Dictionary<string, string>
                {
                    { "Access-Control-Expose-Headers", "X-Application-Error-Code" },
                    { "X-Application-Error-Code", ((int)ex.ErrorCode).ToString() }
                };
                Webview2Settings.SetCoreWebView2Headers(headers);

                return WebResourceResponse.Create(HttpStatusCode.InternalServerError);
            }
        }
    }
}
