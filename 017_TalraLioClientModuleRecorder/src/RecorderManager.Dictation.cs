using TalraLio.Client.API.Model;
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
        /// opened (ImportManagerTaskCreator). A ClientException from the task service reaches the caller.
        /// </summary>
        public void CreateDictation(TaskParameters taskParameters)
        {
            TaskOptions taskOptions;
            var task = _taskService.Create(TaskType.Voice, out taskOptions, taskParameters ?? new TaskParameters());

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
