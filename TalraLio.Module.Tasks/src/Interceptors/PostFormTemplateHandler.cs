/*
 * Creates a form template from a POST body and answers with HTTP 201 Created. The body is
 * deserialised into the module's FormTemplate model, converted by IModelConverter to the API model
 * and saved through the session's form template data service. The saved template is converted back
 * and serialised into the response body. The Location header points at the new template's URL.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Core;
using TalraLio.Module.Tasks.Models;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;


namespace TalraLio.Module.Tasks.Interceptors
{
    internal class PostFormTemplateHandler : RequestHandlerBase
    {
        public override HttpMethod[] Methods { get; } = new[] { HttpMethod.Post };

        public override string UriMatch { get; set; } = @"https?://local.talralio.com.*formtemplate.*";

        private readonly IFormTemplateDataService _formTemplateDataService;
        private readonly IModelConverter _modelConverter;

        public PostFormTemplateHandler(IUnityContainer container)
            : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            _modelConverter = container.Resolve<IModelConverter>() ?? throw new NullReferenceException(nameof(_modelConverter));
            // This service is taken from the session without a null check, unlike the converter.
            _formTemplateDataService = Session.GetService<IFormTemplateDataService>();
        }

        public override async Task<WebResourceResponse?> Handle(
            IWebResourceRequest request,
            Newtonsoft.Json.JsonSerializer jsonSerializer)
        {
            var formTemplate = JsonSerializer.Deserialize<FormTemplate>(request.Body);
            var newFormTemplate = _modelConverter.Convert(formTemplate);
            TalraLio.Client.API.Model.FormTemplate savedFormTemplate;

            try
            {
                // An existing template gives 409 Conflict, while ServiceUnavailable and every
                // other ApiException give the same NotAvailable response. Exceptions of other
                // types, including deserialisation or conversion errors raised before the try,
                // propagate.
                savedFormTemplate = await _formTemplateDataService.CreateFormTemplate(newFormTemplate);
            }
            catch (ApiException e) when (e.ErrorCode == ErrorCode.FormTemplateAlreadyExists)
            {
                return WebResourceResponse.Create(HttpStatusCode.Conflict, "Given form already exists");
            }
            catch (ApiException e) when (e.ErrorCode == ErrorCode.ServiceUnavailable)
            {
                return NotAvailable();
            }
            catch (ApiException)
            {
                return NotAvailable();
            }

            var formTemplateResult = _modelConverter.Convert(savedFormTemplate);
            var formTemplateUri = request.Uri.ToString() + $"/{formTemplateResult.Id}";

            // The bytes from GetBytes are wrapped in a MemoryStream that becomes the body of the
            // 201 response.
            var bytes = GetBytes(formTemplateResult);
            var headers = new System.Collections.Generic.Dictionary<string, string>
                               {
                                   {"Location",formTemplateUri}
                               };

            Webview2Settings.SetCoreWebView2Headers(headers);

            var stream = new MemoryStream(bytes);

            return WebResourceResponse.Create(
                                              HttpStatusCode.Created,
                                              stream);
        }
    }
}
