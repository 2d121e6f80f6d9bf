/*
 * Match claims a GET request only when the URI fits the pattern and has exactly three path
 * segments, and Handle then reads the third segment as a GUID, loads the template from the data
 * service and converts it with the model converter. A template reported as ItemNotFound and a null
 * result from the service both end as a 404 response.
 */
using System;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Serialization;
using TalraLio.Core;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using TalraLio.Module.Tasks.Models;

namespace TalraLio.Module.Tasks.Interceptors
{
    /// <summary>
    /// Answers GET requests for one form template and returns it converted to the client model.
    /// </summary>
    internal class GetFormTemplateHandler : RequestHandlerBase
    {
        public override HttpMethod[] Methods => new[] { HttpMethod.Get };

        public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            if (webMethodMatch == HttpMethod.Get && Regex.IsMatch(uriToMatch.ToString(), UriMatch))
            {
                // Exactly three segments must be present so the third one can be read as the
                // template ID.
                if (uriToMatch.Segments.Length == 3)
                {
                    return this;
                }
            }

            return null;
        }

        /// <summary>
        /// For a URI such as .../formtemplates/{id}, the segments are "/", "formtemplates/" and
        /// "{id}", so the ID sits at index 2.
        /// </summary>
        public override string UriMatch { get; set; } = @"https?://local.talralio.com.*/formtemplates.*";
        private readonly IFormTemplateDataService _formTemplateDataService;
        private readonly IModelConverter _modelConverter;

        public GetFormTemplateHandler(IUnityContainer container)
            : base(
                container.Resolve<ISession>(),
                container.Resolve<IJsonSerializer>()
            )
        {
            // The converter is resolved from the container and checked for null, while the data
            // service comes from the session without a check.
            _modelConverter = container.Resolve<IModelConverter>() ?? throw new NullReferenceException(nameof(IModelConverter));
            _formTemplateDataService = Session.GetService<IFormTemplateDataService>();
        }

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            var segmentCount = request.Uri.Segments.Length;

            // Match already requires exactly three segments, so this returns null only if Handle
            // is reached without going through Match.
            if (segmentCount < 3)
            {
                return null;
            }

            // The trailing slash is trimmed so that a URI ending in "{id}/" still parses.
            var formTemplateIdString = request.Uri.Segments[2].TrimEnd('/');
            if (!Guid.TryParse(formTemplateIdString, out var formTemplateId))
            {
                // An ID that is not a GUID throws here instead of producing a not-found response.
                throw new ArgumentException($"Form Template ID '{formTemplateIdString}' is not a GUID.");
            }

            Client.API.Model.FormTemplate modelFormTemplate;
            // Only ItemNotFound is turned into a 404; any other ApiException leaves Handle
            // uncaught.
            try
            {
                modelFormTemplate = await _formTemplateDataService.GetFormTemplate(formTemplateId);
            }
            catch (ApiException ex) when (ex.ErrorCode == ErrorCode.ItemNotFound)
            {
                modelFormTemplate = null;
            }

            if (modelFormTemplate == null)
            {
                return NotFound();
            }
            // The converter is only reached after the null check, so it never receives a null
            // template.
            var formTemplate = _modelConverter.Convert(modelFormTemplate);

            return CreateOkStream(formTemplate);
        }
    }
}
