using TalraLio.Module.Tasks.Helpers;
using TalraLio.Module.Tasks.Models;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Module.Tasks.Providers;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using Task = TalraLio.Client.API.Model.Task;

namespace TalraLio.Module.Tasks.Writers
{
    /// <summary>
    /// Implements the <see cref="ITaskWriter" /> interface.
    /// </summary>
    internal class TaskWriter : ITaskWriter
    {
        private readonly ITaskProvider _taskProvider;
        private readonly ITaskService _taskService;
        private readonly ITranscriptionProvider _transcriptionProvider;

        protected IJsonSerializer JsonSerializer { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskWriter"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="taskProvider">The task provider</param>
        /// <param name="transcriptionProvider">The transcription provider.</param>
        /// <param name="jsonSerializer">JSON serializer.</param>
        /// <exception cref="System.ArgumentNullException">session
        /// or
        /// taskProvider
        /// or
        /// jsonSerializer
        /// or
        /// transcriptionProvider</exception>
        public TaskWriter(ISession session, ITaskProvider taskProvider, ITranscriptionProvider transcriptionProvider, IJsonSerializer jsonSerializer)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            _taskProvider = taskProvider ?? throw new ArgumentNullException(nameof(taskProvider));
            JsonSerializer = jsonSerializer ?? throw new ArgumentNullException(nameof(jsonSerializer));
            _transcriptionProvider = transcriptionProvider ?? throw new ArgumentNullException(nameof(transcriptionProvider));
            _taskService = session.GetService<ITaskService>();
        }

        /// <summary>
        /// Saves and discards task data
        /// </summary>
        /// <param name="taskId">The task identifier.</param>
        /// <param name="operations">The set of operations required on the task model.</param>
        /// <returns>A model containing the success status or error message.</returns>
        public OperationResultModel SaveDiscardTaskData(string taskId, PatchModel[] operations)
        {
            // Success is signalled by ErrorMessage staying unset. The bool payload is never filled
            // here. A null operations array throws from Any().
            var result = new OperationResultModel<bool>();

            // Check that the incoming operations are valid
            if (!operations.Any())
            {
                result.ErrorMessage = "Patch operations were not defined";
                return result;
            }

            // Fetch the task object
            var task = _taskProvider.GetTask(taskId);
            // Position and status are copied before any validation. A rejected batch leaves the
            // task object unchanged.
            var position = task.Position;
            var status = task.Status;

            // Check that the requested operations are all replacements
            var nonReplacementOperations = operations.Where(x => x.Operation != PatchOperationType.Replace).ToList();

            // Every operation is checked before any is applied, and the first offending one is
            // reported.
            if (nonReplacementOperations.Any())
            {
                result.ErrorMessage = string.Format("Operation {0} is not supported", nonReplacementOperations.First().Operation);
                return result;
            }

            // Only a "status" key, in any case, carrying a JSON object is accepted. Any other key
            // or value type rejects the whole batch. With several status operations, the last one
            // wins.
            foreach (var model in operations)
            {
                if ("status".Equals(model.KeyName, StringComparison.OrdinalIgnoreCase))
                {
                    if (model.Value is JObject jObject)
                    {
                        // Replaces the whole status object, with that of the passed data
                        status = JsonSerializer.Deserialize<Status>(jObject.ToString());
                        continue;
                    }
                }

                result.ErrorMessage = string.Format("Data with key '{0}' and value '{1}' was not recognized", model.KeyName, model.Value);
                return result;
            }

            // Save all the changes
            task.Status = status;
            // Saving through this path always clears the locally-open flag.
            task.OpenLocally = false;
            // This must run before Update and Commit so the Modified action on the transcription
            // file is included in the saved task.
            SetTranscriptionFileToUpdateIfExists(task);

            // Update is called before Commit.
            _taskService.Update(task);
            _taskService.Commit(task);

            return result;
        }

        /// <summary>
        /// Only voice and textless tasks are handled. A transcription file without a path is left
        /// untouched.
        /// </summary>
        private void SetTranscriptionFileToUpdateIfExists(Task task)
        {
            if (task.TaskType != NetCommon.PelriRo.TaskType.Voice
                      && task.TaskType != NetCommon.PelriRo.TaskType.Action)
            {
                return;
            }

            var transcriptionFile = _transcriptionProvider.GetTranscriptionFile(task);
            if (transcriptionFile?.FilePath != null)
            {
                transcriptionFile.Action = NetCommon.PelriRo.TaskFileAction.Update;
            }
        }
    }
}
