/*
 * Chooses between the REST and the WCF implementation of the task service wrapper, using the API
 * client settings. It stores all dependencies for both kinds, builds just one wrapper, and the
 * REST one gets the client factory, logger and mappers while the WCF one gets only the hub service
 * provider. The choice is made when TaskService is first read, not at construction.
 */
namespace TalraLio.Client.API.Services.Wrappers
{
    using System;
    using TalraLio.Client.Logging;
    using TalraLio.Rest.Client.Common;
    using TalraLio.Rest.Client.Tasks;
    using TalraLio.Services.Common.Model;
    using Microsoft.AspNetCore.JsonPatch;
    using Rest.Mapping;
    using wcf = Wrappers.Wcf;
    using provider = Providers;
    using M = Data.Model;

    internal class TaskServiceSelector : ITaskServiceSelector
    {
        private readonly IApiClientSettingsProvider _settingsProvider;
        private readonly ILogger _logger;
        private readonly IApiClientFactory<ITaskServiceV1> _apiClientFactory;
        private readonly provider.IHubServiceProvider _hubServiceProvider;

        private readonly IMapper<TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse, M.Task>
            _responseMapper;
        private readonly IMapper<TaskCreationParams,
            TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskCreateRequest>
            _createRequestMapper;

        private readonly IMapper<M.Task,
            JsonPatchDocument<TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskUpdateRequest>>
            _updateRequestMapper;

        private readonly IMapper<TaskSplitInfo,
            TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskSplitRequest>
            _taskSplitMapper;


        /// <summary>
        /// A Lazy built with the default constructor runs GetTaskService at most once per selector,
        /// on first access, and only one thread runs it; if it throws, that exception is cached and
        /// thrown again on each later access.
        /// </summary>
        private readonly Lazy<ITaskServiceWrapper> _taskService;

        public TaskServiceSelector(
            IApiClientSettingsProvider settingsProvider,
            ILogger logger,
            IApiClientFactory<ITaskServiceV1> apiClientFactory,
            provider.IHubServiceProvider hubServiceProvider,
            IMapper<TalraLio.Rest.Client.Tasks.Models.Task.Responses.TaskResponse, M.Task>
                responseMapper,
            IMapper<TaskCreationParams,
                TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskCreateRequest>
                createRequestMapper,
            IMapper<M.Task,
                JsonPatchDocument<TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskUpdateRequest>>
                updateRequestMapper,
            IMapper<TaskSplitInfo, TalraLio.Rest.Client.Tasks.Models.Task.Requests.TaskSplitRequest>
                taskSplitMapper)
        {
            _settingsProvider = settingsProvider;
            _logger = logger;
            _apiClientFactory = apiClientFactory;
            _hubServiceProvider = hubServiceProvider;
            _responseMapper = responseMapper;
            _createRequestMapper = createRequestMapper;
            _updateRequestMapper = updateRequestMapper;
            _taskSplitMapper = taskSplitMapper;
            _taskService =
                new Lazy<ITaskServiceWrapper>(GetTaskService);
        }

        /// <summary>
        /// Every read returns the same wrapper instance, so a later change to IsRestTaskService has
        /// no effect on this selector.
        /// </summary>
        public ITaskServiceWrapper TaskService
        {
            get { return _taskService.Value; }
        }

        private ITaskServiceWrapper GetTaskService()
        {
            // Read once inside the Lazy factory, and the debug log records which implementation
            // was picked.
            if (_settingsProvider.IsRestTaskService)
            {
                _logger.Debug("Using REST TaskService");
                return GetRestService();
            }

            _logger.Debug("Using WCF TaskService");

            return GetWcfService();
        }

        /// <summary>
        /// Each mapper is passed through unchanged, and the REST wrapper uses the client factory,
        /// not the hub service.
        /// </summary>
        private ITaskServiceWrapper GetRestService()
        {
            return new Rest.TaskServiceWrapper(
                _apiClientFactory,
                _logger,
                _responseMapper,
                _createRequestMapper,
                _updateRequestMapper,
                _taskSplitMapper);
        }

        /// <summary>
        /// The WCF wrapper asks the hub provider for a service instance on each call, so none is
        /// created here.
        /// </summary>
        private ITaskServiceWrapper GetWcfService()
        {
            return new wcf.TaskServiceWrapper(_hubServiceProvider);
        }
    }
}
