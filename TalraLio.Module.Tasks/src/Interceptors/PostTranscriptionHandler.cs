/*
 * Accepts a task POSTed from the page, runs it through the pending transcription handler and
 * answers 201 Created with the converted model as JSON. Both collaborators are resolved from the
 * Unity container at construction. Handle deserialises the body into Models.Task, calls Set with
 * an empty string, awaits Handle on the model, converts it with IModelConverter and writes the
 * bytes into the response body. ApiExceptions map to NotAvailable or to a 500 with an error-code
 * header; other exceptions are not caught here.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Core;
using TalraLio.Module.Tasks.Interfaces;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using API = TalraLio.Client.API.Model;
using Models = TalraLio.Module.Tasks.Models;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class PostTranscriptionHandler : RequestHandlerBase
    {
        private readonly IModelConverter _modelConverter;
        private readonly IPendingTranscriptionHandler _pendingTranscriptionHandler;

        public PostTranscriptionHandler(IUnityContainer container)
            : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            // A null result from Resolve throws NullReferenceException naming the field, so the
            // problem surfaces when the handler is built rather than on the first request.
            _modelConverter = container.Resolve<IModelConverter>() ?? throw new NullReferenceException($"{nameof(_modelConverter)}");
            _pendingTranscriptionHandler = container.Resolve<IPendingTranscriptionHandler>() ?? throw new NullReferenceException($"{nameof(_pendingTranscriptionHandler)}");
        }

        public override HttpMethod[] Methods => new[] { HttpMethod.Post };

        /// <summary>
        /// The pattern needs /transcriptions directly after the host, unlike the other handlers'
        /// patterns, which allow a path before it.
        /// </summary>
        public override string UriMatch { get; set; } = @"https?://local.talralio.com/transcriptions.*";

        public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            if (webMethodMatch == HttpMethod.Post && Regex.IsMatch(uriToMatch.ToString(), UriMatch))
            {
                return this;
            }

            return null;
        }

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            try
            {
                var model = JsonSerializer.Deserialize<Models.Task>(request.Body);

                // A body that deserialises to null throws an ApiException built from a message,
                // which one of the catches below maps to a response.
                if(model == null)
                {
                    throw new ApiException("Failed to deserialize Task from request body.");
                }

                // Set is called before Handle, so Handle runs with the empty value already in
                // place.
                _pendingTranscriptionHandler.Set(string.Empty);
                await _pendingTranscriptionHandler.Handle(model);
                // The response carries the converted result, not the posted model.
                var result = _modelConverter.Convert(model);
                var responseHeader = new Dictionary<string, string>
                {
                    { "Content-Type", "application/json" }
                };

                Webview2Settings.SetCoreWebView2Headers(responseHeader);

                // GetBytes turns the converted result into the body bytes, which are wrapped in a
                // MemoryStream and returned with status 201.
                var bodyStream = new System.IO.MemoryStream(GetBytes(result));
                return WebResourceResponse.Create(System.Net.HttpStatusCode.Created, bodyStream);
            }
            catch (ApiException ex) when (ex.ErrorCode == ErrorCode.SessionIsNotLoggedIn)
            {
                return NotAvailable();
            }
            catch (ApiException ex)
            {
                var headers = new Dictionary<string, string>
                {
                    ["Access-Control-Expose-Headers"] = string.Join(", ", new[] { "X-Application-Error-Code" }),
                    ["X-Application-Error-Code"] = ((int)ex.ErrorCode).ToString()
                };

                Webview2Settings.SetCoreWebView2Headers(headers);
                return WebResourceResponse.Create(System.Net.HttpStatusCode.InternalServerError);
            }
        }
    }
}
