/*
 * Serves PUT requests to local form template URIs from the embedded page. Match accepts PUT URIs
 * that fit the pattern and have at least three path segments. Handle reads the template ID from
 * the third segment, deserialises the body and converts it to the API model, then checks that both
 * IDs agree. The data service then stores the update, and the stored template is converted back
 * and returned as 201. A bad ID gives 400 and an API failure gives a not-available response.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
using FormTemplate = TalraLio.Module.Tasks.Models.FormTemplate;

namespace TalraLio.Module.Tasks.Interceptors
{
    /// <summary>
    /// Updates a form template from the request body and answers 201 with the stored template and a
    /// Location header.
    /// </summary>
    internal class PutFormTemplateHandler : RequestHandlerBase
    {
        private readonly IFormTemplateDataService _formTemplateDataService;
        private readonly IModelConverter _modelConverter;

        /// <summary>
        /// The pattern has no end anchor, so any URI on this host whose text contains
        /// "formtemplates" after the host passes.
        /// </summary>
        public override string UriMatch { get; set; } = @"https?://local.talralio.com.*formtemplates.*";

        public override HttpMethod[] Methods => new[] { HttpMethod.Put };

        public PutFormTemplateHandler(IUnityContainer container) : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            _modelConverter = container.Resolve<IModelConverter>() ?? throw new NullReferenceException(nameof(_modelConverter));
            _formTemplateDataService = Session.GetService<IFormTemplateDataService>();
        }

        public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            // For "/formtemplates/{id}" the segments are "/", "formtemplates/" and "{id}", which
            // is the minimum of three.
            if (webMethodMatch == HttpMethod.Put && Regex.IsMatch(uriToMatch.ToString(), UriMatch) && uriToMatch.Segments.Length >= 3)
                return this;

            return null;
        }

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            // Repeats the Match guard so that Segments[2] below cannot be out of range.
            if (request.Uri.Segments.Count() < 3)
            {
                return null;
            }

            // The ID in the path must match the ID in the body, or the update is refused below.
            var formTemplateId = request.Uri.Segments[2].TrimEnd('/');

            if (!Guid.TryParse(formTemplateId, out var guidFormTemplateId))
            {
                return BadRequest("Cannot convert form template ID '" + formTemplateId + "' to GUID.");
            }

            var formTemplate = JsonSerializer.Deserialize<FormTemplate>(request.Body);
            var convertedFormTemplate = _modelConverter.Convert(formTemplate);

            // The comparison uses the converted model's ID, so the body ID is checked only after
            // conversion.
            if (convertedFormTemplate.Id != guidFormTemplateId)
            {
                return BadRequest($"Form template ID '{guidFormTemplateId}' is not equal to form template ID '{convertedFormTemplate.Id}' passed within body.");
            }

            TalraLio.Client.API.Model.FormTemplate serverFormTemplate;
            try
            {
                // Any ApiException, whether its code is NotAvailable or not, is turned into a
                // not-available response.
                serverFormTemplate = await _formTemplateDataService.UpdateFormTemplate(convertedFormTemplate);
            }
            catch (ApiException exception) when (exception.ErrorCode == ErrorCode.NotAvailable)
            {
                return NotAvailable();
            }
            catch (ApiException)
            {
                return NotAvailable();
            }

            var newResource = _modelConverter.Convert(serverFormTemplate);
            var newUri = request.Uri.GetLeftPart(UriPartial.Authority) + $"/formtemplates/{newResource.Id}";
            var headers = new Dictionary<string, string> { { "Location", newUri } };
            // The header is set on shared WebView2 settings rather than on the returned response
            // object.
            Webview2Settings.SetCoreWebView2Headers(headers);
            // The body is built from the template the server returned, not from the request body.
            Stream ms = new MemoryStream(GetBytes(newResource));
            return WebResourceResponse.Create(
                HttpStatusCode.Created,
                ms,
                null);
        }
    }
}
