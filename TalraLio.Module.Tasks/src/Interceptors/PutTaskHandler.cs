/*
 * Intercepts PUT requests for a single task from the embedded page and saves them through the task
 * service. The same endpoint also deletes a task when a method-override header asks for DELETE.
 * Handle checks that the URL ID matches the body, validates the work type and custom attributes,
 * and copies dictation file details from the stored task. It then converts the task to the API
 * model and runs update-and-commit, or update-then-delete, on the thread pool. Afterwards it
 * publishes TaskSavedEvent, records client and matter with the most-recently-used writer and
 * returns 204 No Content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Core;
using TalraLio.Module.Tasks.Interfaces;
using TalraLio.Module.Tasks.Providers;
using TalraLio.Module.Tasks.Writers;
using TalraLio.NetCommon;
using TalraLio.Shared.WebBrowserControl;
using DevExpress.Xpf.Core.Native;
using Microsoft.Practices.Prism.PubSubEvents;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using Task = TalraLio.Module.Tasks.Models.Task;
using TaskSavedEventArgs = TalraLio.Client.Infrastructure.Events.TaskSavedEventArgs;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class PutTaskHandler : RequestHandlerBase
    {
        public static class ParamKeys
        {
            public const string Id = "id";
        }
        private readonly IMostRecentlyUsedWriter _mostRecentlyUsedWriter;
        private readonly ITaskService _taskService;
        private readonly IModelConverter _modelConverter;
        private readonly ITranscriptionProvider _transcriptionProvider;
        private readonly IEventAggregator _eventAggregator;
        private readonly IPendingTranscriptionHandler _pendingTranscriptionHandler;
        /// <summary>
        /// The negative lookahead rejects any matching URL that contains "transcription/file" later
        /// on, leaving those requests to another handler. Because ".*" follows "task", paths such
        /// as "/tasks/..." match as well.
        /// </summary>
        public override string UriMatch { get; set; } = @"https?://local.talralio.com/task(?!.*transcription/file).*";

        public override HttpMethod[] Methods => new[] { HttpMethod.Put };

        public PutTaskHandler(IUnityContainer container) : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            _modelConverter = container.Resolve<IModelConverter>() ?? throw new NullReferenceException(nameof(_modelConverter));
            _mostRecentlyUsedWriter = container.Resolve<IMostRecentlyUsedWriter>() ?? throw new NullReferenceException(nameof(_mostRecentlyUsedWriter));
            _transcriptionProvider = container.Resolve<ITranscriptionProvider>() ?? throw new NullReferenceException(nameof(_transcriptionProvider));
            _eventAggregator = container.Resolve<IEventAggregator>() ?? throw new NullReferenceException(nameof(_eventAggregator));
            _pendingTranscriptionHandler = container.Resolve<IPendingTranscriptionHandler>() ?? throw new NullReferenceException(nameof(_pendingTranscriptionHandler));
            _taskService = Session.GetService<ITaskService>();
        }

        public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            if (webMethodMatch == HttpMethod.Put && Regex.IsMatch(uriToMatch.ToString(), UriMatch) && uriToMatch.Segments.Length >= 3)
                return this;

            return null;
        }

        /// <summary>
        /// Handle the update and delete requests for tasks,
        /// return null to pass to another handler or server.
        /// </summary>
        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            if (request.Uri.Segments.Count() < 3)
            {
                return null;
            }

            var taskId = request.Uri.Segments[2].TrimEnd('/');

            if (!Guid.TryParse(taskId, out var guidTaskId))
            {
                return BadRequest("Cannot convert task ID '" + taskId + "' to GUID.");
            }

            var task = JsonSerializer.Deserialize<Task>(request.Body);

            // The body must describe the same task as the URL; a mismatch is answered with 400 Bad
            // Request, not an exception.
            if (task.Id != guidTaskId)
            {
                return BadRequest($"Task ID '{taskId}' is not equal to task ID '{task.Id}' passed within body.");
            }

            // The stored task is fetched once, before any change, and used by both the work type
            // check and PreserveUnassignedWorkType.
            var oldTask = _taskService.GetById(task.Id);

            // Evaluation stops at the first failure, so custom attributes are checked only once
            // the work type passes, and errorMessage holds the failing check's text.
            if (!ValidateWorkType(task, oldTask, out var errorMessage) || !ValidateCustomAttributes(task, out errorMessage))
            {
                return BadRequest(errorMessage);
            }

            // This must run before conversion so that the API task carries the stored dictation
            // version and action rather than the ones sent by the page.
            EnsureLatestDictationVersionAndAction(task);

            var apiTask = _modelConverter.Convert(task);
            apiTask.OpenLocally = false;

            // Receives both the incoming model and its converted form because it compares them and
            // edits only the converted one.
            PreserveUnassignedWorkType(oldTask, task, apiTask);

            // A delete skips the transcription step and commits the deletion; both paths perform
            // an update first.
            if (IsDeleteOperation(request))
            {
                await System.Threading.Tasks.Task.Run(() => { SaveAndDelete(apiTask); });
            }
            else
            {
                await System.Threading.Tasks.Task.Run(() =>
                {
                    // Runs on the same background task immediately before Save, and is skipped
                    // entirely when a transcription is pending.
                    SetTranscriptionFileToUpdateIfExists(task);
                    Save(apiTask);
                });
            }

            var taskSavedEventArgs = new TaskSavedEventArgs();

            // Only a task whose new status is Send carries TaskParameters; for other statuses
            // subscribers receive event args without parameters.
            if (task.Status?.Id == PelriRo.DictationState.Send)
            {
                taskSavedEventArgs.TaskParameters = new TaskParameters
                {
                    Title = task.Title,
                    TaskId = task.Id,
                    CreateOnBehalfOf = task.CreatedBy,
                    CreateOnBehalfOfName = task.CreatedByName,
                    SubmittedBy = task.SubmittedBy,
                    WorkTypeId = task.WorkTypeId,
                    AutoGeneratedTitle = true,
                    AutoGeneratedEffortEstimate = true,
                    Source = (DictationSource)task.Source,
                    OpenLocally = true,
                    CreationDate = task.Created,
                    WorkflowSetByUser = task.WorkflowSetByUser,
                    CustomAttributes = new Dictionary<string, string>()
                };
                // Copies the task's custom attributes into the new empty dictionary, so the event
                // does not share the task's dictionary.
                taskSavedEventArgs.TaskParameters.CustomAttributes.AddRange(task.CustomAttributes);
            }

            // Published after the save or delete has completed, including after a delete.
            _eventAggregator.GetEvent<TaskSavedEvent>().Publish(taskSavedEventArgs);
            await System.Threading.Tasks.Task.Run(() => { _mostRecentlyUsedWriter.SaveClientAndMatter(task); });

            return NoContent();
        }

        private static void PreserveUnassignedWorkType(Client.API.Model.Task existingTask, Task task, Client.API.Model.Task apiTask)
        {
            // Applies only when the stored task has no work type and the page sent none, the task
            // type is unchanged, and the stored task has left Draft status.
            if (existingTask.WorkType == null && apiTask.WorkType == Guid.Empty &&
                task.TaskType == existingTask.TaskType && existingTask.Status != null && existingTask.Status.Id != TalraLio.NetCommon.PelriRo.DictationState.Draft)
            {
                // The stored form instance ID must parse to a non-empty GUID equal to the incoming
                // FormInstanceId. Only then is the converted task's work type set to null instead
                // of Guid.Empty, keeping it unassigned.
                if (existingTask.CustomAttributes != null &&
                    existingTask.CustomAttributes.TryGetValue("BHFormInstanceId", out var formInstanceId) &&
                    Guid.TryParse(formInstanceId, out var id) && id != Guid.Empty)
                {
                    if (task.FormInstanceId == id)
                        apiTask.WorkType = null;
                }
            }
        }

        private static bool IsDeleteOperation(IWebResourceRequest request)
        {
            // A PUT counts as a delete only when this header equals "DELETE" exactly; the string
            // comparison is case-sensitive. A missing header or a null header collection means a
            // normal update.
            if (request.Headers != null && request.Headers.TryGetValue("X-HTTP-Method-Override", out var value))
            {
                return value == System.Net.Http.HttpMethod.Delete.Method;
            }

            return false;
        }

        // Only dictation file requires latest version and action when saving a task
        private void EnsureLatestDictationVersionAndAction(Task task)
        {
            // SingleOrDefault throws if the task has more than one voice file, and does nothing
            // further when there is none.
            var dictationFile = task.Files.SingleOrDefault(f => f.Type == TaskFileType.Voice);
            if (dictationFile != null)
            {
                var apiTask = _taskService.GetById(task.Id);
                // The stored file is matched by ID, and its Version and Action overwrite the
                // values sent by the page.
                var apiTaskDictationFile = apiTask?.Files.SingleOrDefault(f => f.Id == dictationFile.Id);
                if (apiTaskDictationFile != null)
                {
                    dictationFile.Version = apiTaskDictationFile.Version;
                    dictationFile.Action = apiTaskDictationFile.Action;
                }
            }
        }

        private static bool ValidateWorkType(Task task, Client.API.Model.Task oldTask, out string errorMessage)
        {
            errorMessage = null;
            // The draft test uses the stored task's status, not the incoming one. A voice or
            // action task that is still a draft on record therefore needs a non-empty work type
            // even when it is being sent.
            if ((task.TaskType == PelriRo.TaskType.Voice || task.TaskType == PelriRo.TaskType.Action)
                && oldTask.Status?.Id == PelriRo.DictationState.Draft && task.WorkTypeId == Guid.Empty)
            {
                errorMessage = "Work type is required to send or save a voice draft.";
                return false;
            }

            return true;
        }

        private bool ValidateCustomAttributes(Task task, out string errorMessage)
        {
            errorMessage = string.Empty;
            // An empty attribute collection passes; a single null value rejects the whole request.
            if (task.CustomAttributes.Any(x => x.Value == null))
            {
                errorMessage = "Null values are not allowed for CustomAttributes.";
                return false;
            }

            return true;
        }

        private void SetTranscriptionFileToUpdateIfExists(Task task)
        {
            // While a transcription is pending, the transcription file's action is left unchanged.
            if (_pendingTranscriptionHandler.HasPendingTranscription())
                return;

            if (task.TaskType == PelriRo.TaskType.Voice || task.TaskType == PelriRo.TaskType.Action)
            {
                var transcriptFile = _transcriptionProvider.GetTranscriptionFile(task);
                // The file is marked for update only when the provider returns one that has a file
                // path.
                if (transcriptFile?.FilePath != null)
                {
                    transcriptFile.Action = PelriRo.TaskFileAction.Update;
                }
            }
        }

        private void Save(Client.API.Model.Task task)
        {
            // Update is followed by Commit on the same task, so the change is committed before
            // Handle publishes its event.
            _taskService.Update(task);

            _taskService.Commit(task);
        }

        private void SaveAndDelete(Client.API.Model.Task task)
        {
            _taskService.Update(task);

            // The task is updated first and then deleted by ID, and the value returned by Delete
            // is what gets committed.
            _taskService.Commit(_taskService.Delete(task.Id));
        }
    }
}
