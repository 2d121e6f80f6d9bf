/*
 * Creates task view models, handing each one the same injected priority repository, property
 * format helper and status factory.
 */
using System;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Module.TaskList.ViewModel;
using Task = TalraLio.Client.API.Model.Task;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public class TaskViewModelFactory : ITaskViewModelFactory
    {
        private readonly IPriorityViewModelRepository _priorityViewModelRepository;
        private readonly ITaskPropertiesFormatHelper _propertiesFormatHelper;
        private readonly IStatusViewModelFactory _statusViewModelFactory;

        public TaskViewModelFactory(IPriorityViewModelRepository priorityViewModelRepository, ITaskPropertiesFormatHelper propertiesFormatHelper, IStatusViewModelFactory statusViewModelFactory)
        {
            _priorityViewModelRepository = priorityViewModelRepository;
            _propertiesFormatHelper = propertiesFormatHelper;
            _statusViewModelFactory = statusViewModelFactory;
        }
        
        public ITaskViewModel Create(Task task)
        {
            // A null task is rejected here with ArgumentNullException rather than failing later
            // inside the view model.
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            // A new view model is built on every call; nothing is cached, so two calls for the
            // same task give two instances.
            return new TaskViewModel(task, _priorityViewModelRepository, _propertiesFormatHelper, _statusViewModelFactory);
        }
    }
}
