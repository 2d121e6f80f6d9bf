/*
 * Handles POST requests to a task's resync route by reading the task id from the path, retrieving
 * that task from the task service and returning the converted model as 200 with a JSON body. Match
 * accepts only URIs with at least three segments, and the id is Segments[2] with its trailing
 * slash removed; text that is not a GUID gets 400 with a message.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Module.Tasks.Models;
using TalraLio.Shared.WebBrowserControl;
using Unity;
using HttpMethod = TalraLio.Shared.WebBrowserControl.HttpMethod;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Module.Tasks.Interceptors
{
    using TalraLio.NetCommon;

    /// <summary>
    /// <para>
    /// Intercepts a task re-sync request, retrieves the task from the API and returns the refreshed task.
    /// </para>
    /// </summary>
    internal class PostTaskResyncHandler : RequestHandlerBase
    {
        /// <summary>
        /// Turns the service's task into the Models.Task shape that is serialized back to the page.
        /// </summary>
        private readonly IModelConverter _modelConverter;
        private readonly ITaskService _taskService;

        public override HttpMethod[] Methods => new[] { HttpMethod.Post };

        public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            if (webMethodMatch == HttpMethod.Post && Regex.IsMatch(uriToMatch.ToString(), UriMatch) && uriToMatch.Segments.Length >= 3)
            {
                return this;
            }
            return null;
        }

        public override string UriMatch { get; set; } = @"https?://local.talralio.com/task.*resync.*";

        public PostTaskResyncHandler(IUnityContainer container) :base(container.Resolve<ISession>(), container.Resolve<Client.API.Serialization.IJsonSerializer>())
        {
            _modelConverter = container.Resolve<IModelConverter>() ?? throw new NullReferenceException("_modelConverter");
            _taskService = Session.GetService<ITaskService>();
        }

        /// <inheritdoc />
        /// <remarks>
        /// <para>
        /// <para>
        /// May return one of the following HTTP codes:
        /// <para><c>200</c> – Successful</para>
        /// <para><c>400</c> – Task ID is incorrect</para>
        /// <para><c>404</c> – Task does not exist</para>
        /// <para><c>500</c> – Another exception occurred</para>
        /// </para>
        /// </para>
        /// </remarks>
        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, Newtonsoft.Json.JsonSerializer jsonSerializer)
        {
            // Returns null, meaning no response, when the path has no id segment.
            if (request.Uri.Segments.Count() < 3)
            {
                return null;
            }

            // For "/task/{id}/resync", Segments[2] is "{id}/", so the trailing slash is trimmed
            // before parsing.
            var idString = request.Uri.Segments[2].TrimEnd('/');
            if (!Guid.TryParse(idString, out var taskId))
            {
                return WebResourceResponse.Create(HttpStatusCode.BadRequest, "Cannot convert from task ID '" + idString + "' to GUID.");
            }

            // Retrieval and conversion run on a thread-pool thread; there is no catch here, so any
            // service exception propagates to the caller of Handle.
            Models.Task responseForSpd = await Task.Run(() =>
            {
                var task = _taskService.Retrieve(taskId);
                return _modelConverter.Convert(task);
            });

            // The body is the converted task serialized by the base class helper and wrapped in a
            // MemoryStream.
            byte[] result = GetBytes(responseForSpd);
            var stream = new MemoryStream(result);
            return WebResourceResponse.Create(HttpStatusCode.OK, stream);
        }
    }
}
