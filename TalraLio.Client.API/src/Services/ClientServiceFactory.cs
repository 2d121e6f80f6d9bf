/*
 * Builds client service objects on request by interface type, wiring each one from the workers,
 * update processors, helpers and shared infrastructure given to the constructor. CreateService
 * compares the requested type against a fixed chain of branches, all under one lock. The folder,
 * task, user-right and user services are stored in a type-keyed cache and handed back on later
 * calls, while the other services are built fresh on each request. Loggers given to services come
 * from CreateContextLogger, which lazily builds one session logger tagged with user and session
 * identifiers and then scopes it to the service type. The logger service instead takes its context
 * from the code that called CreateService, found by walking the stack in GetCallingType.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using TalraLio.Client.API.Common.Events;
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Data;
using TalraLio.Client.API.HouseKeeping;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Services.Processors;
using TalraLio.Client.API.Services.Workers;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Telemetry;

namespace TalraLio.Client.API.Services
{
    /// <summary>
    /// One instance holds the cache and the session logger across all CreateService calls, so any
    /// service it caches is shared by every later caller of this factory.
    /// </summary>
    internal class ClientServiceFactory : IClientServiceFactory
    {
        /// <summary>
        /// Base logger: WorkflowService and VersionCompatibilityService receive it directly, and
        /// CreateContextLogger falls back to it when no session logger has been built.
        /// </summary>
        private readonly ILogger _logger;
        private readonly IDBInitialiser _dbInitialiser;
        private readonly INotificationService _notificationService;
        private readonly IUpdateProcessorFactory _updateProcessorFactory;
        private readonly IWorkerFactory _workerFactory;
        private readonly IFileAccessor _fileAccessor;
        private readonly IDictationPathHelper _dictationPathHelper;
        private readonly IFileHouseKeeper _fileHouseKeeper;
        private readonly IUpdateService _taskUpdater;
        private readonly TaskFactory _taskFactory;
        /// <summary>
        /// Invoked each time a TaskService or FormTemplateDataService is constructed rather than
        /// once here, so each one gets whatever checker the resolver returns at that moment.
        /// </summary>
        private readonly Func<IServerConnectivityChecker> _serverConnectivityCheckerResolver;
        private readonly IFolderFilterHelper _folderFilterHelper;
        /// <summary>
        /// Holds only FolderService, TaskService, UserRightService and UserService instances. It is
        /// keyed by the requested type alone, so a cached service keeps the sessionInfo and logger
        /// it was built with, whatever sessionInfo is passed later.
        /// </summary>
        private readonly IDictionary<Type, IClientService> _servicesCache;
        /// <summary>
        /// Guards both the cache and _sessionLogger, since every CreateContextLogger call is made
        /// from inside this lock.
        /// </summary>
        private readonly object _cacheLock = new object();
        private readonly IClient _telemetryClient;
        /// <summary>
        /// Set on the first CreateContextLogger call whose session has UserInfo, then reused for
        /// all later loggers; it is not readonly because of this lazy assignment.
        /// </summary>
        private ILogger _sessionLogger;

        public ClientServiceFactory(ILogger logger, 
                                    IDBInitialiser dbInitialiser, 
                                    INotificationService notificationService,
                                    IUpdateProcessorFactory updateProcessorFactory,
                                    IWorkerFactory workerFactory,
                                    IFileAccessor fileAccessor,
                                    IDictationPathHelper dictationPathHelper,
                                    IFileHouseKeeper fileHouseKeeper,
                                    IUpdateService taskUpdater,
                                    IFolderFilterHelper folderFilterHelper,
                                    TaskFactory taskFactory,
                                    Func<IServerConnectivityChecker> serverConnectivityCheckerResolver,
                                    IClient telemetryClient)
        {
            _logger = logger;
            _dbInitialiser = dbInitialiser;
            _notificationService = notificationService;
            _updateProcessorFactory = updateProcessorFactory;
            _workerFactory = workerFactory;
            _fileAccessor = fileAccessor;
            _dictationPathHelper = dictationPathHelper;
            _fileHouseKeeper = fileHouseKeeper;
            _taskUpdater = taskUpdater;
            _folderFilterHelper = folderFilterHelper;
            _taskFactory = taskFactory;
            _serverConnectivityCheckerResolver = serverConnectivityCheckerResolver;
            _telemetryClient = telemetryClient;
            // The constructor only stores its arguments; no dependency is checked or used until
            // CreateService runs.
            _servicesCache = new Dictionary<Type, IClientService>();
        }

        /// <summary>
        /// Returns the service for interface T, or default(T), which is null for interface types,
        /// when T matches none of the branches. Example: a first
        /// CreateService&lt;IFolderService&gt; builds and caches a FolderService, and a second call
        /// returns that same instance. Two calls for IColumnService yield two separate
        /// ColumnService objects.
        /// </summary>
        public T CreateService<T>(ISessionInfo sessionInfo)
            where T : IClientService
        {
            // This stays default(T) if no branch matches, and that is what the caller receives.
            T service = default(T);
            var serviceType = typeof(T);

            // Monitor locks are re-entrant on the same thread. The TaskService branch relies on
            // this when it calls CreateService for IUserRightService while still holding the lock.
            lock (_cacheLock)
            {
                // Only the four cached types can return here; every other type falls through to a
                // new construction each time.
                if (_servicesCache.ContainsKey(serviceType))
                {
                    return (T)_servicesCache[serviceType];
                }

                if (serviceType == typeof(IFolderService))
                {
                    // The double cast through IClientService lets a concrete class be converted to
                    // the generic T, which the compiler will not do directly.
                    service = (T)(IClientService)new FolderService(_notificationService,
                                                                   _updateProcessorFactory.Create<IFolderObjectsUpdateProcessor>(),
                                                                   _updateProcessorFactory.Create<ITasksUpdateProcessor>(),
                                                                   _updateProcessorFactory.Create<IFoldersUpdateProcessor>(),
                                                                   _updateProcessorFactory.Create<IFolderNotificationUpdateProcessor>(),
                                                                   _workerFactory.CreateWorker<IFolderWorker>(),
                                                                   _folderFilterHelper,
                                                                   _taskFactory,
                                                                   CreateContextLogger<FolderService>(sessionInfo));
                    // Cached, so every later folder request to this factory shares this
                    // FolderService, built with the first caller's session and logger.
                    _servicesCache[serviceType] = (IClientService)service;
                }
                else if (serviceType == typeof(ITaskService))
                {
                    // The nested CreateService<IUserRightService> call runs before TaskService is
                    // constructed. It creates and caches the user-right service, or takes it from
                    // the cache, so the task service shares the same UserRightService instance as
                    // any direct requester.
                    service = (T)(IClientService)new TaskService(CreateContextLogger<TaskService>(sessionInfo),
                                                                 _notificationService,
                                                                 CreateService<IUserRightService>(sessionInfo),
                                                                 _updateProcessorFactory.Create<ITasksUpdateProcessor>(),
                                                                 _workerFactory.CreateWorker<ITaskWorker>(),
                                                                 _taskUpdater,
                                                                 _taskFactory,
                                                                 sessionInfo,
                                                                 _workerFactory.CreateWorker<IWorkDataWorker>(),
                                                                 _workerFactory.CreateWorker<IPriorityWorker>(),
                                                                 _serverConnectivityCheckerResolver());
                    // The cached TaskService keeps the sessionInfo from its first request; later
                    // requests with another session still return this instance.
                    _servicesCache[serviceType] = (IClientService)service;
                }
                else if (serviceType == typeof(ITaskFileService))
                {
                    service = (T)(IClientService)new TaskFileService(_workerFactory.CreateWorker<ITaskFileWorker>(),
                                                                     _workerFactory.CreateWorker<IFileWorkerPathManager>(),
                                                                     CreateContextLogger<TaskFileService>(sessionInfo));
                }
                else if (serviceType == typeof(IWorkDataService))
                {
                    service = (T)(IClientService)new WorkDataService(_workerFactory.CreateWorker<IWorkDataWorker>(), sessionInfo);
                }
                else if (serviceType == typeof(IColumnService))
                {
                    service = (T)(IClientService)new ColumnService(_workerFactory.CreateWorker<IColumnWorker>(),
                                                                   _taskFactory);
                }
                else if (serviceType == typeof(IUpdateService))
                {
                    // Returns the injected updater itself instead of building a new object, so
                    // every request gets the same instance even though it is never put in the
                    // cache.
                    service = (T)(IClientService)_taskUpdater;
                }
                else if (serviceType == typeof(ILoggerService))
                {
                    // Uses the type that called CreateService as the logger context, or that
                    // type's caller when it is Session. Each LoggerService therefore logs under
                    // the class that asked for it rather than under LoggerService.
                    var logger = CreateContextLogger(sessionInfo, GetCallingType());
                    service = (T)(IClientService)new LoggerService(logger);
                }
                else if (serviceType == typeof(ITelemetryService))
                {
                    service = (T)(IClientService)new TelemetryService(_telemetryClient);
                }
                else if (serviceType == typeof(IInitialisationService))
                {
                    service = (T)(IClientService)new InitialisationService(sessionInfo, _dbInitialiser);
                }
                else if (serviceType == typeof(IUserRightService))
                {
                    service = (T)(IClientService)new UserRightService(_workerFactory.CreateWorker<IUserRightWorker>(),
                                                         _taskFactory,
                                                         _notificationService);
                    // Cached, so TaskService and any direct requester share one UserRightService.
                    _servicesCache[serviceType] = (IClientService)service;
                }
                else if (serviceType == typeof(ISystemSettingsService))
                {
                    service = (T)(IClientService)new SystemSettingsService(_workerFactory.CreateWorker<ISystemSettingsWorker>());
                }
                else if (serviceType == typeof(IUISettingsService))
                {
                    service = (T)(IClientService)new UISettingsService(_workerFactory.CreateWorker<IUISettingsWorker>(),
                                                       _taskFactory);
                }
                else if (serviceType == typeof(ISecurityService))
                {
                    service = (T)(IClientService)new SecurityService(_workerFactory.CreateWorker<ISiteDataWorker>(),
                                                       _taskFactory);
                }
                else if (serviceType == typeof(IPriorityService))
                {
                    service = (T)(IClientService)new PriorityService(_notificationService,
                                                                     _updateProcessorFactory.Create<IPriorityUpdateProcessor>(),
                                                                     _workerFactory.CreateWorker<IPriorityWorker>(),
                                                                     _taskFactory,
                                                                     sessionInfo);
                }
                else if (serviceType == typeof(IUserService))
                {
                    service = (T)(IClientService)new UserService(_workerFactory.CreateWorker<IUserWorker>(),
                                                       sessionInfo,
                                                       _taskFactory,
                                                       CreateContextLogger<UserService>(sessionInfo));
                    // Cached like the folder, task and user-right services, so its sessionInfo is
                    // the one from the first request.
                    _servicesCache[serviceType] = (IClientService)service;
                }
                else if (serviceType == typeof(ILicenceStateService))
                {
                    service = (T)(IClientService)new LicenceStateService(_workerFactory.CreateWorker<ILicenceStateWorker>());

                }
                else if (serviceType == typeof(IWorkflowService))
                {
                    // Gets the base logger, without the session properties or type context that
                    // CreateContextLogger adds.
                    service = (T)(IClientService)new WorkflowService(_workerFactory.CreateWorker<IWorkflowWorker>(),
                                                        _logger);
                }
                else if (serviceType == typeof(IFileService))
                {
                    service = (T)(IClientService)new FileService(CreateContextLogger<FileService>(sessionInfo),
                                                  _workerFactory.CreateWorker<IFileWorker>(),
                                                  sessionInfo);
                }
                else if (serviceType == typeof(IAllowedFileTypeService))
                {
                    service = (T)(IClientService)new AllowedFileTypeService(_workerFactory.CreateWorker<IAllowedFileTypeWorker>(),
                                                              _taskFactory);
                }
                else if (serviceType == typeof(IFormService))
                {
                    service = (T)(IClientService)new FormService(_workerFactory.CreateWorker<IFormWorker>(),
                                                                 CreateContextLogger<FormService>(sessionInfo),
                                                                 sessionInfo);
                }
                else if (serviceType == typeof(IDeadlineService))
                {
                    service = (T)(IClientService)new DeadlineService(CreateContextLogger<DeadlineService>(sessionInfo),
                                                                     _workerFactory.CreateWorker<IDeadlineRuleSetWorker>(),
                                                                     sessionInfo);
                }
                else if (serviceType == typeof(IFormTemplateDataService))
                {
                    // As in the TaskService branch, the resolver is invoked here at construction
                    // time.
                    service = (T)(IClientService)new FormTemplateDataService(_serverConnectivityCheckerResolver(),
                                                                             _workerFactory.CreateWorker<IFormTemplateDataWorker>(),
                                                                             CreateContextLogger<FormTemplateDataService>(sessionInfo));
                }
                else if (serviceType == typeof(IDataValueService))
                {
                    service = (T)(IClientService)new DataValueService(_workerFactory.CreateWorker<IDataValueWorker>(),
                                                          CreateContextLogger<DataValueService>(sessionInfo),
                                                          sessionInfo);
                }
                else if (serviceType == typeof(IAudioSettingsService))
                {
                    service = (T)(IClientService)new AudioSettingsService(_workerFactory.CreateWorker<IAudioSettingsServiceWorker>(), sessionInfo);
                }
                else if (serviceType == typeof(IUserSettingsService))
                {
                    service = (T)(IClientService)new UserSettingsService(_workerFactory.CreateWorker<IUserSettingsWorker>(), sessionInfo);
                }
                else if (serviceType == typeof(IUpdateInformationService))
                {
                    service = (T)(IClientService)new UpdateInformationService(_notificationService);
                }
                else if (serviceType == typeof(IWorkTypeService))
                {
                    service = (T)(IClientService)new WorkTypeService(_workerFactory.CreateWorker<IWorkTypeWorker>(), sessionInfo);
                }
                else if (serviceType == typeof(IIntegrationService))
                {
                    service = (T)(IClientService)new IntegrationService(_workerFactory.CreateWorker<IIntegrationServiceWorker>());
                }
                else if (serviceType == typeof(ILanguagesTextService))
                {
                    service = (T)(IClientService)new LanguagesTextService(_workerFactory.CreateWorker<ILanguagesTextWorker>(),
                                                             CreateContextLogger<LanguagesTextService>(sessionInfo));
                }
                else if (serviceType == typeof(IEmailFileService))
                {
                    service = (T)(IClientService)new EmailFileService(_dictationPathHelper,
                                                                      _fileAccessor,
                                                                      _fileHouseKeeper);
                }
                else if (serviceType == typeof(IVersionCompatibilityService))
                {
                    var versionCompatibilityWorker = _workerFactory.CreateWorker<IVersionCompatibilityServiceWorker>();
                    // Both workers come from the worker factory before construction, and the
                    // service again gets the base logger rather than a context logger.
                    var userSettingsWorker = _workerFactory.CreateWorker<IUserSettingsWorker>();

                    service = (T)(IClientService)new VersionCompatibilityService(versionCompatibilityWorker,
                                                                  userSettingsWorker,
                                                                  _logger);
                }
                else if (serviceType == typeof(IEnvironmentService))
                {
                    service = (T)(IClientService)new EnvironmentService(_workerFactory.CreateWorker<IEnvironmentWorker>());
                }
                else if(serviceType == typeof(IHealthcareService))
                {
                    service = (T)(IClientService)new HealthcareService(_workerFactory.CreateWorker<IHealthcareWorker>(),
                                                                       sessionInfo);
                }

                // Reached both for freshly built services that are not cached and for unmatched
                // types, in which case it is default(T).
                return service;
            }
        }

        /// <summary>
        /// NoInlining keeps GetCallingType as its own stack frame, so the fixed frame indices below
        /// count from a known position.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Type GetCallingType()
        {
            // Frame 0 is this method and frame 1 is CreateService, so frame 2 is whoever called
            // CreateService.
            var stack = new StackFrame(2); // Get calling method, this is useful in order to identify which service a logger instance belongs to     
            Type callingType = stack.GetMethod().ReflectedType;
            // When the request came through Session, the lookup steps one frame further so that
            // the context is the code that called into Session. Example: A calls a Session method,
            // which calls CreateService, which calls GetCallingType; frame 2 is then Session,
            // frame 3 is A's method, and A's type is returned.
            if (callingType == typeof(Session))
            {
                stack = new StackFrame(3);
                callingType = stack.GetMethod().ReflectedType;
            }

            return callingType;
        }

        /// <summary>
        /// Uses the service's concrete class as the logger context.
        /// </summary>
        private ILogger CreateContextLogger<T>(ISessionInfo sessionInfo)
        {
            return CreateContextLogger(sessionInfo, typeof(T));
        }

        /// <summary>
        /// Returns a logger scoped to type. It is built on the session logger when one exists and
        /// on the base logger otherwise.
        /// </summary>
        private ILogger CreateContextLogger(ISessionInfo sessionInfo, Type type)
        {
            // Only the first call with a non-null sessionInfo and UserInfo builds the session
            // logger. A null sessionInfo or UserInfo leaves it unset, and a later call with both
            // present can still build it.
            if (_sessionLogger == null && sessionInfo?.UserInfo != null)
            {
                var properties = new Dictionary<string, object>
                {
                    {"UserId", sessionInfo.UserInfo.UserId},
                    {"SessionId", sessionInfo.SessionId}
                };

                // CompanyId is added only when it has a value. Example: UserInfo without a
                // CompanyId yields two properties, UserId and SessionId; with a CompanyId it
                // yields three.
                if (sessionInfo.UserInfo.CompanyId.HasValue)
                    properties.Add("CompanyId", sessionInfo.UserInfo.CompanyId);

                // Kept for the life of the factory, so all later loggers carry the first session's
                // user and session values.
                _sessionLogger = _logger.WithProperties(properties);
            }
            
            // Falls back to the base logger whenever no session logger has been built yet.
            return _sessionLogger?.ForContext(type) ?? _logger.ForContext(type); 
        }
    }
}
