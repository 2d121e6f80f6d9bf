/*
 * Turns a POST to the tasks collection URL, sent from the embedded web view, into a task created
 * through the task service, and answers with the created task. Match claims a request only when it
 * is a POST, its URI matches UriMatch and it has fewer than three path segments, so the per-task
 * routes handled by the merge, resync and split handlers are not claimed here. Handle deserializes
 * the body, builds TaskParameters, adds form-related custom attributes, creates the task
 * synchronously, then handles any pending transcription, records the author as most recently used,
 * and returns 201 with a Location header. API errors 300 and 556 are answered as 500 with the code
 * in an exposed header; other API errors become NotAvailable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Constants;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Forms.DataProviders.Interfaces;
using TalraLio.Module.Tasks.Interfaces;
using TalraLio.Shared.WebBrowserControl;
using DevExpress.Xpf.Core.Native;
using Unity;
using Newtonsoft.Json;
using HttpMethod = TalraLio.Shared.WebBrowserControl.HttpMethod;

namespace TalraLio.Module.Tasks.Interceptors
{
    using TalraLio.Module.Tasks.Writers;
    using TalraLio.NetCommon;
    using Models;
    using Task = System.Threading.Tasks.Task;

    internal class PostTaskHandler : RequestHandlerBase
    {
        /// <summary>
        /// Application error codes compared against ApiException.ErrorCode; these two are passed to
        /// the page in X-Application-Error-Code instead of producing NotAvailable.
        /// </summary>
        private const int GenericServerErrorCode = 300;
        private const int ComplianceViolationErrorCode = 556;

        private readonly ITaskService _taskService;
        /// <summary>
        /// Fallback task source, fixed once in the constructor from the running application and
        /// used only when the request body carries no Source.
        /// </summary>
        private readonly TalraLio.Core.DictationSource _dictationSource;

        private readonly IModelConverter _modelConverter;

        /// <summary>
        /// Its ObjectProperties are copied into the task's custom attributes, but only when the
        /// request names a form instance.
        /// </summary>
        private readonly IInitialFormObjectDataProvider _initialFormObjectDataProvider;
        private readonly IMostRecentlyUsedWriter _mostRecentlyUsedWriter;

        /// <summary>
        /// Asked after the task is created; if it reports a pending transcription, it is handed the
        /// new task.
        /// </summary>
        private readonly IPendingTranscriptionHandler _pendingTranscriptionHandler;

        public override HttpMethod[] Methods => new[] { HttpMethod.Post };

        public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            if (webMethodMatch == HttpMethod.Post && Regex.IsMatch(uriToMatch.ToString(), UriMatch) && uriToMatch.Segments.Length < 3)
            {
                return this;
            }
            return null;
        }

        public override string UriMatch { get; set; } = @"https?://local.talralio.com/tasks.*";

        /// <summary>
        /// Throws NullReferenceException if the session or any dependency resolved from the
        /// container is null; the task service comes from the session rather than the container.
        /// </summary>
        public PostTaskHandler(IUnityContainer container) : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            if (Session == null)
            {
                throw new NullReferenceException("Session");
            }
            _taskService = Session.GetService<ITaskService>();

            _modelConverter = container.Resolve<IModelConverter>() ?? throw new NullReferenceException("_modelConverter");
            _mostRecentlyUsedWriter = container.Resolve<IMostRecentlyUsedWriter>() ?? throw new NullReferenceException(nameof(_mostRecentlyUsedWriter));
            _initialFormObjectDataProvider = container.Resolve<IInitialFormObjectDataProvider>() ?? throw new NullReferenceException(nameof(_initialFormObjectDataProvider));
            _pendingTranscriptionHandler = container.Resolve<IPendingTranscriptionHandler>() ?? throw new NullReferenceException(nameof(_pendingTranscriptionHandler));

            var currentApplication = container.Resolve<IClientApplication>().Application;
            // The ePad application maps to DictationSource.ePad; every other application maps to
            // WorkbenchTask.
            _dictationSource = currentApplication == TalraLioApplication.ePad ? TalraLio.Core.DictationSource.ePad : TalraLio.Core.DictationSource.WorkbenchTask;
        }

        /// <inheritdoc />
        /// <remarks>
        /// <para>
        /// <para>
        /// May return one of the following HTTP codes:
        /// <para><c>201</c> – Successful</para>
        /// <para><c>500</c> – Another exception occurred</para>
        /// </para>
        /// </para>
        /// <para>
        /// May return one of the following application specific error codes:
        /// <para><c>300</c> – Generic server error</para>
        /// <para><c>556</c> - Blocked by compliance violation</para>
        /// </para>
        /// </remarks>
        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, Newtonsoft.Json.JsonSerializer jsonSerializer)
        {
            var body = request.Body;
            // Uses the base class serializer, not the jsonSerializer parameter; a body that
            // deserializes to null throws InvalidOperationException, which leaves Handle uncaught.
            var requestTask = JsonSerializer.Deserialize<PostTaskData>(body);
            if (requestTask == null)
            {
                throw new InvalidOperationException();
            }

            var taskParameters = await Task.Run(() =>
            {
                return new TalraLio.Client.API.Model.TaskParameters
                {
                    Title = requestTask.Title,
                    CreateOnBehalfOf = requestTask.CreateOnBehalfOf,
                    SubmittedBy = requestTask.SubmittedBy,
                    WorkTypeId = requestTask.WorkTypeId,
                    WorkflowId = requestTask.WorkflowId,
                    AutoGeneratedTitle = true,
                    AutoGeneratedEffortEstimate = true,
                    Source = requestTask.Source ?? _dictationSource,
                    OpenLocally = true,
                    CreationDate = requestTask.CreationDate,
                    WorkflowSetByUser = requestTask.WorkflowSetByUser,
                };
            });

            // Without a FormInstanceId, CustomAttributes is left as TaskParameters sets it; with
            // one, the id is stored as a string under BHFormInstanceId.
            if (requestTask.FormInstanceId != null)
            {
                taskParameters.CustomAttributes = new Dictionary<string, string>
                {
                    {
                        "BHFormInstanceId", $"{requestTask.FormInstanceId.Value}"
                    },
                };

                // Provider properties are added after the BHFormInstanceId entry and only when the
                // provider has any.
                if (_initialFormObjectDataProvider.ObjectProperties.Count > 0)
                {
                    taskParameters.CustomAttributes.AddRange(_initialFormObjectDataProvider.ObjectProperties);
                }
            }

            try
            {
                // Creation blocks the calling thread; exceptions that are not ApiException
                // propagate out of Handle.
                var taskCreated = _taskService.SynchronousCreate(requestTask.TaskType, taskParameters); 

                // The transcription is awaited before the response is built, so the page gets 201
                // only after it has been handled.
                if (_pendingTranscriptionHandler.HasPendingTranscription())
                {
                    await _pendingTranscriptionHandler.Handle(taskCreated);
                }

                _mostRecentlyUsedWriter.SaveRequestedBy(taskCreated.Author);

                var task = _modelConverter.Convert(taskCreated);
                var location = request.Uri + string.Format("/{0}", task.Id);

                var headers = new Dictionary<string, string>
                {
                    {"Location", location},
                };
                // Headers go through the static Webview2Settings call rather than onto the
                // returned WebResourceResponse.
                Webview2Settings.SetCoreWebView2Headers(headers);

                var stream = new MemoryStream(GetBytes(task));
                return WebResourceResponse.Create(HttpStatusCode.Created, stream);
            }
            catch (ApiException ex) when ((int)ex.ErrorCode == GenericServerErrorCode || (int)ex.ErrorCode == ComplianceViolationErrorCode)
            {
                // Access-Control-Expose-Headers lets page script read the custom header;
                // string.Join over one value yields just that header name.
                var headers = new Dictionary<string, string>
                {
                    {"Access-Control-Expose-Headers", string.Join(", ", "X-Application-Error-Code") },
                    {"X-Application-Error-Code", ((int)ex.ErrorCode).ToString()}
                };
                Webview2Settings.SetCoreWebView2Headers(headers);

                return WebResourceResponse.Create(HttpStatusCode.InternalServerError);
            }
            catch (ApiException ex) when ((int)ex.ErrorCode != GenericServerErrorCode)
            {
                return NotAvailable();
            }
        }
    }
}
