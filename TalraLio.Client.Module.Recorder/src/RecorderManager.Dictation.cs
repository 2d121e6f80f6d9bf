using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.NetCommon;

namespace TalraLio.Client.Module.Recorder
{
    /// <summary>
    /// The two calls other modules make on the recorder (001's task service creates dictations through it).
    /// </summary>
    internal sealed partial class RecorderManager
    {
        /// <summary>
        /// Creates a voice task with the given parameters and opens it, as an imported dictation is
        /// opened (ImportManagerTaskCreator). The task service's ApiException reaches the caller (001's
        /// task service worker) as a ClientException with its error code.
        /// </summary>
        public void CreateDictation(TaskParameters taskParameters)
        {
            TaskOptions taskOptions;
            Task task;
            try
            {
                task = _taskService.Create(TaskType.Voice, out taskOptions, taskParameters ?? new TaskParameters());
            }
            catch (ApiException e)
            {
                throw new ClientException(e.ErrorCode, e);
            }

            _eventAggregator.GetEvent<OpenTaskEvent>().Publish(new OpenTaskEventArgs
            {
                Task = task,
                TaskOptions = taskOptions
            });
        }

        /// <summary>
        /// Brings the open task window (066, where CreateDictation's task opens) forward; nothing opens
        /// the recorder shell.
        /// </summary>
        public void ShowActiveTask()
        {
            _taskWindowStateService.ShowActiveTask();
        }
    }
}
