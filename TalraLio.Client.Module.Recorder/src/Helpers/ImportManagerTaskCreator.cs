using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Core;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.PubSubEvents;
using System;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    /// <summary>
    /// Creates and opens a voice task from a converted SELMERIA file, reporting every failure as a file
    /// import error.
    /// </summary>
    public class ImportManagerTaskCreator : IImportManagerTaskCreator
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IErrorDispatcher _errorDispatcher;
        private readonly ITaskService _taskService;

        public ImportManagerTaskCreator(ISession session, IEventAggregator eventAggregator, IErrorDispatcher errorDispatcher)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            _taskService = session.GetService<ITaskService>();

            _errorDispatcher = errorDispatcher ?? throw new ArgumentNullException("errorDispatcher");
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException("eventAggregator");
        }

        public void CreateTask(string selmeriaFileName, int dictationLength, bool confidential, Guid? onBehalfOf)
        {
			try
			{
				TaskOptions taskOptions;
				// The SELMERIA file is passed in as the substitute audio, and onBehalfOf null creates
				// the task for the current user.
				var task = _taskService.Create(TaskType.Voice, out taskOptions, new TaskParameters
				{
					SubstituteAudioFilePath = selmeriaFileName,
					CreateOnBehalfOf = onBehalfOf
				});
				task.Confidential = confidential;
				// The same source is set for split tasks in SplitImportHelper.
				task.Source = (int)DictationSource.Hub;
				task.Length = dictationLength;
				// Confidentiality, source and length are set after creation, so Update is needed
				// to persist them before the task is opened.
				_taskService.Update(task);
				_eventAggregator.GetEvent<OpenTaskEvent>().Publish(new OpenTaskEventArgs
				{
					Task = task,
					TaskOptions = taskOptions
				});
			}
			catch (ClientException ex)
			{
				_errorDispatcher.DispatchTaskError(null, ex.ErrorCode, TaskAction.FileImport);
			}
			catch (ApiException ex)
			{
				_errorDispatcher.DispatchTaskError(null, ex.ErrorCode, TaskAction.FileImport, null, ex);
			}
			catch
			{
				_errorDispatcher.DispatchTaskError(TaskAction.FileImport);
			}
		}
    }
}
