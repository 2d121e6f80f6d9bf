/*
 * Builds worker objects on request. A caller asks CreateWorker for a worker interface, and the
 * factory compares that exact type against a fixed chain of interface checks, then constructs the
 * matching concrete worker from dependencies it received in its constructor. The constructor only
 * stores those dependencies, so the factory keeps no per-call state and creates a fresh worker on
 * every successful call. Some workers depend on other workers, and the factory builds those by
 * calling CreateWorker on itself, so one request can produce a small tree of new objects. A type
 * outside the chain yields default(T) rather than an exception.
 */
using System;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using AutoMapper;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Wrappers;
using TalraLio.Client.API.Services.Providers;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Services.Providers.Interfaces;
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Replication;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Configuration;
using TalraLio.Client.API.Logging;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Wrappers;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Files;
using TalraLio.Rest.Client.Healthcare;
using TalraLio.Rest.Client.Org;
using TalraLio.Rest.Client.ServiceRegistry;
using TalraLio.Rest.Client.Tasks;

namespace TalraLio.Client.API.Services.Workers
{
    /// <summary>
    /// Kept out of code coverage measurement, since the class only passes constructor arguments on
    /// to worker constructors.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class WorkerFactory : IWorkerFactory
    {
        /// <summary>
        /// The same provider instance goes to every worker constructor below that takes one, so
        /// those workers share it rather than each getting their own.
        /// </summary>
        private readonly IUnitOfWorkProvider _unitOfWorkProvider;
        private readonly IConverterProvider _converterProvider;
        private readonly ITaskSetProvider _taskSetProvider;
        private readonly IDictationPathHelper _dictationPathHelper;
        private readonly IUserSettingsPathHelper _userSettingsPathHelper;
        private readonly IDateTimeWrapper _dateTimeWrapper;
        private readonly IDateTimeOffsetWrapper _dateTimeOffsetWrapper;
        private readonly IFolderFilterHelper _folderFilterHelper;
        private readonly ILogger _logger;
        private readonly IRegistryAccessor _registryAccessor;
        private readonly IHubServiceProvider _hubServiceProvider;
        private readonly IAttachmentReaderWriterFactory _attachmentReaderWriterFactory;
        private readonly IJsonSerializer _jsonSerializer;
        private readonly ILocalCacheHelper _localCacheHelper;
        private readonly IFormConverter _formConverter;
        /// <summary>
        /// Used only by the IFileWorker branch, where it is passed to ApiFileWorker.
        /// </summary>
        private readonly TaskFactory _taskFactory;
        private readonly IFileAccessor _fileAccessor;
        private readonly IFileVersionIncrementer _fileVersionIncrementer;
        private readonly IAllowedFileTypeDataProvider _allowedFileTypeDataProvider;
        private readonly IAllowedFileTypeConverter _allowedFileTypeConverter;
        private readonly IFormTemplateConverter _formTemplateConverter;
        private readonly IConfigEditorProvider _configEditorProvider;
        /// <summary>
        /// Held as a delegate rather than an instance. It is invoked each time an ITaskWorker is
        /// created, so each TaskWorker receives whatever the delegate returns at that moment.
        /// </summary>
        private readonly Func<ISubmittedByBusinessLogicProvider> _submittedByProvider;
        private readonly IApiClientFactory<IFileServiceV1> _apiFileServiceFactory;
        private readonly IApiClientFactory<IWorkflowServiceV1> _apiWorkflowServiceFactory;
        private readonly IApiClientFactory<IFormServiceV1> _apiFormServiceFactory;
        private readonly IApiClientFactory<IFormTemplateServiceV1> _apiFormTemplateServiceFactory;
        private readonly IApiClientFactory<IPriorityServiceV1> _apiPriorityServiceFactory;
        private readonly IApiClientFactory<IProfilingServiceV1> _apiProfilingServiceFactory;
        private readonly IApiClientFactory<IServiceRegistryServiceV1> _apiServiceRegistryServiceFactory;
        private readonly IApiClientFactory<IEnvironmentServiceV1> _apiEnvironmentServiceFactory;
        /// <summary>
        /// Also a delegate, invoked once per AllowedFileTypeWorker creation rather than once when
        /// the factory is built.
        /// </summary>
        private readonly Func<IServerConnectivityChecker> _serverConnectivityChecker;
        private readonly IServiceRegistryManifestGenerator _serviceRegistryManifestGenerator;
        private readonly IApiClientFactory<IWorkTypeServiceV1> _workTypeApiServiceFactory;
        private readonly IApiClientFactory<IConfigServiceV1> _configServiceFactory;
        private readonly IMapper _typeMapper;
        private readonly ITaskServiceSelector _taskServiceSelector;
        private readonly IApiWorkflowConverter _apiWorkflowConverter;
        private readonly IApiPriorityConverter _apiPriorityConverter;
        private readonly IApiClientMatterConverter _apiClientMatterConverter;
        private readonly IApiClientFactory<IUserServiceV1> _apiUserServiceFactory;
        private readonly IRestApiSettingsProvider _restApiSettingsProvider;
        private readonly IBasicApiClientFactory _gatewayClientFactory;
        private readonly IApiClientFactory<IHealthcareServiceV1> _apiHealthcareServiceFactory;
        /// <summary>
        /// Passed only to WorkflowWorker.
        /// </summary>
        private readonly IRequestHelper _requestHelper;

        /// <summary>
        /// Receives every dependency that any worker might need, and each branch of CreateWorker
        /// passes on only the ones its worker takes. Only the three API converters are checked for
        /// null here. Any other null argument is stored as is and handed to the workers that take
        /// it.
        /// </summary>
        public WorkerFactory(IUnitOfWorkProvider unitOfWorkProvider,
            IConverterProvider converterProvider,
            ITaskSetProvider taskSetProvider,
            IDictationPathHelper dictationPathHelper,
            IUserSettingsPathHelper userSettingsPathHelper,
            IDateTimeWrapper dateTimeWrapper,
            IHubServiceProvider hubServiceProvider,
            TaskFactory taskFactory,
            IFileAccessor fileAccessor,
            IFileVersionIncrementer fileVersionIncrementer,
            IAllowedFileTypeDataProvider allowedFileTypeDataProvider,
            IFolderFilterHelper folderFilterHelper,
            IFormConverter formConverter,
            IAllowedFileTypeConverter allowedFileTypeConverter,
            ILogger logger, IRegistryAccessor registryAccessor,
            IAttachmentReaderWriterFactory attachmentReaderWriterFactory,
            IDateTimeOffsetWrapper dateTimeOffsetWrapper,
            IFormTemplateConverter formTemplateConverter,
            IConfigEditorProvider configEditorProvider,
            IJsonSerializer jsonSerializer,
            ILocalCacheHelper localCacheHelper,
            Func<ISubmittedByBusinessLogicProvider> submittedByProvider,
            IApiClientFactory<IFileServiceV1> apiFileServiceFactory,
            IApiClientFactory<IWorkflowServiceV1> apiWorkflowServiceFactory,
            IApiClientFactory<IFormServiceV1> apiFormServiceFactory,
            IApiClientFactory<IFormTemplateServiceV1> apiFormTemplateServiceFactory,
            IApiClientFactory<IPriorityServiceV1> apiPriorityServiceFactory,
            IApiClientFactory<IProfilingServiceV1> apiProfilingServiceFactory,
            IApiClientFactory<IServiceRegistryServiceV1> apiServiceRegistryServiceFactory,
            IApiClientFactory<IEnvironmentServiceV1> apiEnvironmentServiceFactory,
            IRestApiSettingsProvider restApiSettingsProvider,
            Func<IServerConnectivityChecker> serverConnectivityChecker,
            IServiceRegistryManifestGenerator serviceRegistryManifestGenerator,
            IMapper mapper,
            IApiClientFactory<IWorkTypeServiceV1> workTypeApiServiceFactory, 
            IApiClientFactory<IConfigServiceV1> configServiceFactory,
            ITaskServiceSelector taskServiceSelector,
            IApiWorkflowConverter apiWorkflowConverter,
            IApiPriorityConverter apiPriorityConverter,
            IApiClientMatterConverter apiClientMatterConverter,
            IApiClientFactory<IUserServiceV1> apiUserServiceFactory,
            IBasicApiClientFactory gatewayClientFactory,
            IApiClientFactory<IHealthcareServiceV1> apiHealthcareServiceFactory,
            IRequestHelper requestHelper)
        {
            _unitOfWorkProvider = unitOfWorkProvider;
            _converterProvider = converterProvider;
            _taskSetProvider = taskSetProvider;
            _dictationPathHelper = dictationPathHelper;
            _userSettingsPathHelper = userSettingsPathHelper;
            _dateTimeWrapper = dateTimeWrapper;
            _hubServiceProvider = hubServiceProvider;
            _folderFilterHelper = folderFilterHelper;
            _formConverter = formConverter;
            _allowedFileTypeDataProvider = allowedFileTypeDataProvider;
            _allowedFileTypeConverter = allowedFileTypeConverter;
            _logger = logger;
            _registryAccessor = registryAccessor;
            _taskFactory = taskFactory;
            _fileAccessor = fileAccessor;
            _fileVersionIncrementer = fileVersionIncrementer;
            _attachmentReaderWriterFactory = attachmentReaderWriterFactory;
            _dateTimeOffsetWrapper = dateTimeOffsetWrapper;
            _formTemplateConverter = formTemplateConverter;
            _configEditorProvider = configEditorProvider;
            _jsonSerializer = jsonSerializer;
            _localCacheHelper = localCacheHelper;
            _submittedByProvider = submittedByProvider;
            _apiFileServiceFactory = apiFileServiceFactory;
            _apiWorkflowServiceFactory = apiWorkflowServiceFactory;
            _apiFormServiceFactory = apiFormServiceFactory;
            _apiFormTemplateServiceFactory = apiFormTemplateServiceFactory;
            _apiPriorityServiceFactory = apiPriorityServiceFactory;
            _apiProfilingServiceFactory = apiProfilingServiceFactory;
            _apiServiceRegistryServiceFactory = apiServiceRegistryServiceFactory;
            _restApiSettingsProvider = restApiSettingsProvider;
            _apiEnvironmentServiceFactory = apiEnvironmentServiceFactory;
            _serverConnectivityChecker = serverConnectivityChecker;
            _serviceRegistryManifestGenerator = serviceRegistryManifestGenerator;
            _workTypeApiServiceFactory = workTypeApiServiceFactory;
            _configServiceFactory = configServiceFactory;
            _taskServiceSelector = taskServiceSelector;
            _typeMapper = mapper;
            // The throw expression makes construction fail at once, naming the parameter, if one
            // of these converters is missing. Without it, PriorityWorker, WorkflowWorker or
            // DataValueWorker would receive null. The checks run in this order, so if both the
            // workflow and priority converters are null, the exception names apiWorkflowConverter.
            _apiWorkflowConverter = apiWorkflowConverter ?? throw new ArgumentNullException(nameof(apiWorkflowConverter));
            _apiPriorityConverter = apiPriorityConverter ?? throw new ArgumentNullException(nameof(apiPriorityConverter));
            _apiClientMatterConverter = apiClientMatterConverter ?? throw new ArgumentNullException(nameof(apiClientMatterConverter));
            _apiUserServiceFactory = apiUserServiceFactory;
            _gatewayClientFactory = gatewayClientFactory;
            _apiHealthcareServiceFactory = apiHealthcareServiceFactory;
            _requestHelper = requestHelper;
        }

        /// <summary>
        /// Resolves a worker by testing typeof(T) for exact equality with each supported interface
        /// in turn, and the first match builds the worker. Because the test is exact equality,
        /// asking for a concrete class such as ColumnWorker, or for any interface not listed,
        /// matches nothing and returns default. Nothing is cached, so two calls for IUserWorker
        /// give two separate objects.
        /// </summary>
        public T CreateWorker<T>()
        {
            // Stays default(T) when no branch matches. That is null for the interface types tested
            // here, so an unsupported T comes back as null rather than throwing.
            T result = default(T);

            // Read once and reused by most comparisons. The IFileWorker and IAllowedFileTypeWorker
            // branches compare typeof(T) directly, which gives the same result.
            var type = typeof(T);

            if (type == typeof(IColumnWorker))
            {
                // The detour through object is needed because C# does not allow a direct cast from
                // a concrete class to an unconstrained type parameter. The cast is checked at run
                // time and would throw InvalidCastException if the new object were not assignable
                // to T.
                result = (T) (object) new ColumnWorker(_unitOfWorkProvider, _converterProvider);
            }
            else if (type == typeof(IFolderObjectWorker))
            {
                // Receives the factory itself rather than prebuilt workers, which gives it
                // CreateWorker with the same stored dependencies.
                result = (T)(object)new FolderObjectWorker(_unitOfWorkProvider, _converterProvider, this, _folderFilterHelper);
            }
            else if (type == typeof(IFolderWorker))
            {
                result = (T) (object) new FolderWorker(_unitOfWorkProvider, _converterProvider, _taskSetProvider);
            } 
            else if (type == typeof(IPriorityWorker))
            {
                // The priority converter passed here is one of the three the constructor rejects
                // when null.
                result = (T)(object)new PriorityWorker(_unitOfWorkProvider, _converterProvider, _apiPriorityServiceFactory, _apiPriorityConverter, _logger);
            }
            else if (type == typeof(IWorkDataWorker))
            {
                // Builds its three dependencies through recursive CreateWorker calls, evaluated
                // left to right. The IWorkflowWorker call creates an IApiWorkflowCacheWorker,
                // which in turn creates an IUserWorker. One IWorkDataWorker request therefore
                // constructs six new objects: WorkDataWorker, WorkflowWorker,
                // ApiWorkflowCacheWorker, UserWorker, ProfilingWorker and WorkTypeWorker. No
                // branch in this chain requests a type that leads back to itself, so the recursion
                // ends.
                result = (T) (object) new WorkDataWorker(CreateWorker<IWorkflowWorker>(),
                    CreateWorker<IProfilingWorker>(),
                    CreateWorker<IWorkTypeWorker>(),
                    _logger,
                    _converterProvider);
            }
            else if (type == typeof(IWorkflowWorker))
            {
                // Gets its cache worker from a nested CreateWorker call, so each WorkflowWorker
                // has its own cache worker instance rather than sharing one with other workflow
                // workers.
                result = (T)(object)new WorkflowWorker(_apiWorkflowServiceFactory,
                    CreateWorker<IApiWorkflowCacheWorker>(), 
                    _unitOfWorkProvider,
                    _converterProvider, 
                    _apiWorkflowConverter,
                    _logger, _requestHelper);
            }
            else if (type == typeof(IApiWorkflowCacheWorker))
            {
                // The UserWorker comes from the IUserWorker branch, so any change to that branch
                // also changes what this cache worker receives.
                result = (T)(object)new ApiWorkflowCacheWorker(_unitOfWorkProvider, _localCacheHelper, CreateWorker<IUserWorker>());
            }
            else if (type == typeof(IProfilingWorker))
            {
                result = (T) (object) new ProfilingWorker(_unitOfWorkProvider, _converterProvider);
            }
            else if (type == typeof(ISiteDataWorker))
            {
                result = (T)(object)new SiteDataWorker(_unitOfWorkProvider, _converterProvider);
            }
            else if (type == typeof(ITaskWorker))
            {
                // The submitted-by delegate is invoked here, once per TaskWorker. The delegate
                // therefore has to be able to produce a provider every time an ITaskWorker is
                // requested.
                result = (T)(object)new TaskWorker(_unitOfWorkProvider,
                    _converterProvider, 
                    _dictationPathHelper, 
                    _taskSetProvider,
                    _dateTimeWrapper,
                    _hubServiceProvider,
                    _logger,
                    _fileAccessor,
                    _dateTimeOffsetWrapper,
                    _submittedByProvider(),
                    _typeMapper,
                    _taskServiceSelector);
            }
            else if (type == typeof(IFileWorkerPathManager))
            {
                // When requested on its own, the path manager is a new instance that no file
                // worker shares. The IFileWorker branch builds a separate one.
                result = (T)(object)new FileWorkerPathManager(_dictationPathHelper, _logger, _unitOfWorkProvider);
            }
            else if (type == typeof(ITaskFileWorker))
            {
                result = (T)(object)new TaskFileWorker(_unitOfWorkProvider);
            }
            else if (type == typeof(IUISettingsWorker))
            {
                result = (T)(object)new UISettingsWorker(_unitOfWorkProvider, _converterProvider);
            }
            else if (type == typeof(IUserRightWorker))
            {
                result = (T)(object)new UserRightWorker(_unitOfWorkProvider, _converterProvider);
            }
            else if (type == typeof(IUserWorker))
            {
                // Also built indirectly by every IApiWorkflowCacheWorker, IWorkflowWorker and
                // IWorkDataWorker request, each time as a new instance.
                result = (T)(object)new UserWorker(
                    _unitOfWorkProvider,
                    _converterProvider,
                    _logger,
                    _dictationPathHelper,
                    _userSettingsPathHelper,
                    _configEditorProvider,
                    _typeMapper,
                    _apiUserServiceFactory);
            }
            else if (type == typeof(ILicenceStateWorker))
            {
                result = (T)(object)new LicenceStateWorker(_unitOfWorkProvider, _converterProvider);
            }
            else if (typeof(T) == typeof(IFileWorker))
            {
                // Creates one path manager and hands that same instance to both the writer and
                // ApiFileWorker, so both work through a single object. Creating it inside each
                // constructor call would give two unrelated instances.
                var fileWorkerPathManager = new FileWorkerPathManager(_dictationPathHelper, _logger, _unitOfWorkProvider);
                var fileWorkerWriter = new FileWorkerWriter(_attachmentReaderWriterFactory, _fileAccessor, fileWorkerPathManager);
                // Returns at once instead of assigning result, which has the same outcome as
                // falling through to the final return. IFileWorker always resolves to
                // ApiFileWorker, built from the writer and path manager above.
                return (T)(object)new ApiFileWorker(fileWorkerWriter, fileWorkerPathManager, _fileVersionIncrementer, _apiFileServiceFactory, _taskFactory, _logger);
            }
            else if (type == typeof(IDeadlineRuleSetWorker))
            {
                result = (T)(object)new DeadlineRuleSetWorker(_unitOfWorkProvider, _hubServiceProvider, _logger, _converterProvider);
            }
            else if (type == typeof(IFormWorker))
            {
                result = (T)(object)new FormWorker(_formConverter, _unitOfWorkProvider, _converterProvider, _logger, _dateTimeWrapper, _jsonSerializer, _apiFormServiceFactory);
            } 
            else if (type == typeof(IFormTemplateDataWorker))
            {
                result = (T)(object)new FormTemplateDataWorker(_formTemplateConverter, 
                    _unitOfWorkProvider, 
                    _converterProvider,
                    _apiFormTemplateServiceFactory,
                    _logger);
            } 
            else if (type == typeof(IDataValueWorker))
            {
                // The client matter converter is only consumed here, and the constructor has
                // already rejected it if null.
                result = (T)(object)new DataValueWorker(_unitOfWorkProvider, _converterProvider, _logger, _apiProfilingServiceFactory, _apiClientMatterConverter);
            }
            else if (typeof(T) == typeof(IAllowedFileTypeWorker))
            {
                // The connectivity checker delegate is called for each AllowedFileTypeWorker, so
                // each instance gets the checker that the delegate returns at that time.
                result = (T)(object)new AllowedFileTypeWorker(_unitOfWorkProvider,
                    _converterProvider,
                    _allowedFileTypeDataProvider, 
                    _allowedFileTypeConverter, 
                    _serverConnectivityChecker(),
                    _logger);
            }
            else if (type == typeof(IAudioSettingsServiceWorker))
            {
                // The same config service factory is passed to AudioSettingsServiceWorker,
                // WorkTypeWorker and IntegrationServiceWorker.
                result = (T)(object)new AudioSettingsServiceWorker(_registryAccessor, _logger, _configServiceFactory);
            }
            else if (type == typeof(IUserSettingsWorker))
            {
                result = (T)(object)new UserSettingsWorker(_unitOfWorkProvider, _logger, _apiEnvironmentServiceFactory);
            }
            else if (type == typeof(IWorkTypeWorker))
            {
                // Unlike most workers here, WorkTypeWorker takes no unit-of-work provider or
                // converter provider, only the logger, mapper and two API client factories.
                result = (T)(object)new WorkTypeWorker(_logger, _typeMapper, _workTypeApiServiceFactory, _configServiceFactory);
            }
            else if (type == typeof(IIntegrationServiceWorker))
            {
                result = (T)(object)new IntegrationServiceWorker(_unitOfWorkProvider, _configServiceFactory, _logger, _converterProvider);
            }
            else if (type == typeof(ILanguagesTextWorker))
            {
                result = (T)(object)new LanguagesTextWorker(_unitOfWorkProvider, _converterProvider);
            }
            else if (type == typeof(ISystemSettingsWorker))
            {
                // GetConfigEditor is called during creation, so the worker holds the editor
                // returned at that moment rather than the provider. The call is repeated for every
                // SystemSettingsWorker created.
                result = (T)(object)new SystemSettingsWorker(_configEditorProvider.GetConfigEditor());
            }

            else if (type == typeof(IVersionCompatibilityServiceWorker))
            {
                // Takes the manifest generator and the service registry client factory, both of
                // which only this worker receives.
                result = (T)(object)new VersionCompatibilityServiceWorker(
                    _serviceRegistryManifestGenerator, 
                    _apiServiceRegistryServiceFactory,
                    _logger);
            }
            else if (type == typeof(IEnvironmentWorker))
            {
                // The REST settings provider and gateway client factory are passed only to this
                // worker.
                result = (T)(object)new EnvironmentWorker(_restApiSettingsProvider, _logger, _gatewayClientFactory);
            }else if (type == typeof(IHealthcareWorker))
            {
                // The healthcare client factory goes only to HealthcareWorker, which also shares
                // the same mapper instance as TaskWorker, UserWorker and WorkTypeWorker.
                result = (T)(object)new HealthcareWorker(_apiHealthcareServiceFactory, _logger, _typeMapper);
            }
         
            // Reached by every branch except IFileWorker. It holds either the newly built worker
            // or default(T) when T matched none of the checks.
            return result;
        }
    }
}
