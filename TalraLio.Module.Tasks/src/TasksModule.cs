/*
 * Wires the tasks feature into a Prism application that uses a Unity container. The constructor
 * only stores the container, region manager and injection member factory; Initialize does all the
 * work. It first registers services, views and view models, choosing per type between a new
 * instance on each resolve and one shared instance per container. It then places toolbar and
 * settings views into named regions, sets up AutoMapper with the module's profile, and eagerly
 * creates the task manager. Interceptors are set up last, and only when a running WPF application
 * with a dispatcher exists.
 */
using System.IO.Abstractions;
using System.Windows;
using System.Windows.Threading;
using AutoMapper;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Mapping;
using TalraLio.Client.API.Wrappers;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Factories;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Common.Infrastructure.Unity;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Common.UI;
using TalraLio.Client.Common.UI.Interfaces;
using TalraLio.Client.Common.UI.Wrappers;
using TalraLio.Client.Forms;
using TalraLio.Client.Forms.DataProviders;
using TalraLio.Client.Forms.DataProviders.Interfaces;
using TalraLio.Client.Forms.Factory;
using TalraLio.Client.Forms.Factory.Interfaces;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Infrastructure;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Module.Tasks.Behaviors;
using TalraLio.Module.Tasks.Converters;
using TalraLio.Module.Tasks.Helpers;
using TalraLio.Module.Tasks.Helpers.DocumentGenerator;
using TalraLio.Module.Tasks.Helpers.Recorder;
using TalraLio.Module.Tasks.Helpers.Recorder.Implementation;
using TalraLio.Module.Tasks.Interceptors;
using TalraLio.Module.Tasks.Interfaces;
using TalraLio.Module.Tasks.Managers;
using TalraLio.Module.Tasks.Mappings;
using TalraLio.Module.Tasks.Providers;
using TalraLio.Module.Tasks.Routing;
using TalraLio.Module.Tasks.Search;
using TalraLio.Module.Tasks.Search.Rest;
using TalraLio.Module.Tasks.View;
using TalraLio.Module.Tasks.ViewModel;
using TalraLio.Module.Tasks.Writers;
using TalraLio.Rest.Client.Tasks.Queries;
using TalraLio.Shared.WebBrowserControl;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity; using Unity.Lifetime; using Unity.Injection;
using TalraLio.Module.Tasks.Api;
using DirectoryWrapper = TalraLio.Client.API.Common.Wrappers.DirectoryWrapper;
using FileInfoWrapper = TalraLio.Client.Common.Infrastructure.Wrappers.FileInfoWrapper;
using TasksSearchPredicateBuilder = TalraLio.Module.Tasks.Search.Rest.TasksSearchPredicateBuilder;

namespace TalraLio.Module.Tasks
{
    /// <summary>
    /// Prism starts the modules named in ModuleDependency before this one, so services registered
    /// by login, settings and attachments code can already be in the container when Initialize
    /// runs.
    /// </summary>
    [Module(ModuleName = "TasksModule")]
    [ModuleDependency("LoginModule")]
    [ModuleDependency("SettingsModule")]
    [ModuleDependency("AttachmentsModule")]
    public class TasksModule : IModule
    {
        /// <summary>
        /// Shared container that every registration in Initialize writes into; later modules and
        /// views resolve from the same container.
        /// </summary>
        private readonly IUnityContainer _container;
        /// <summary>
        /// Used only by RegisterViews to attach view types to named regions.
        /// </summary>
        private readonly IRegionManager _regionManager;
        /// <summary>
        /// Passed to the RegisterView overloads for the settings and search toolbar views; the
        /// other RegisterView calls do not receive it.
        /// </summary>
        private readonly IInjectionMemberFactory _injectionMemberFactory;

        /// <summary>
        /// Prism builds the module through the container, so these three arguments are themselves
        /// resolved from Unity. Nothing is registered here, which keeps construction free of side
        /// effects until Initialize is called.
        /// </summary>
        public TasksModule(IUnityContainer container, IInjectionMemberFactory injectionMemberFactory, IRegionManager regionManager)
        {
            _container = container;
            this._regionManager = regionManager;
            _injectionMemberFactory = injectionMemberFactory;
        }

        /// <summary>
        /// Order matters: every type TaskManager depends on must be registered before the container
        /// resolves it, and the mapper profile must be added before TypeMapper.Instance is stored
        /// as IMapper.
        /// </summary>
        public void Initialize()
        {
            // TransientLifetimeManager gives a new FileSystem on each resolve, while
            // ContainerControlledLifetimeManager, used below, hands out one instance per
            // container.
            _container.RegisterType<IFileSystem, FileSystem>(new TransientLifetimeManager());

            // Application.Current is null when no WPF application is running, so the Dispatcher
            // registration and, further down, the interceptor setup are skipped in that case.
            if(Application.Current != null && Application.Current.Dispatcher != null)
            {
                _container.RegisterInstance(typeof(Dispatcher), Application.Current.Dispatcher, new ContainerControlledLifetimeManager());
            }
            _container.RegisterType<IApplicationDispatcherWrapper, ApplicationDispatcherWrapper>(new TransientLifetimeManager());
            _container.RegisterTypeIfMissing<IDispatcherProvider, DispatcherProvider>(false);
            // Only adds a DirectoryWrapper when nothing has registered IDirectoryWrapper yet, so
            // an existing registration is kept rather than replaced.
            if (!_container.IsRegistered<IDirectoryWrapper>())
            { //fail safe if module is not loaded from shell
                _container.RegisterType<IDirectoryWrapper, DirectoryWrapper>(new ContainerControlledLifetimeManager());
            }
            _container.RegisterTypeIfMissing<IEnvironmentWrapper, EnvironmentWrapper>(true);
            _container.RegisterTypeIfMissing<ICurrentUserManager, CurrentUserManager>(true);
            _container.RegisterTypeIfMissing<IConfigEditor, ConfigEditor>(true);
            _container.RegisterTypeIfMissing<IApplicationWrapper, ApplicationWrapper>(true);
            _container.RegisterType<IBehaviorFactory, BehaviorFactory>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IBehaviorManager, BehaviorManager>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IDragDropAttachmentHelper, DragDropAttachmentHelper>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IDocumentGenerator, DocumentGenerator>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IDocumentTranscriptBuilder, DocumentTranscriptBuilder>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IAttachmentHelper, AttachmentHelper>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IDocumentPropertyReplacer, DocumentPropertyReplacer>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IDocumentTemplateManager, DocumentTemplateManager>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IDocumentPropertyBuilder, DocumentPropertyBuilder>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IDocumentPropertyFormatter, DocumentPropertyFormatter>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IPdfExporter, RichEditPdfExporter>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IFileValidatorSettings, FileValidatorSettings>(new TransientLifetimeManager());
            _container.RegisterType<IFileValidator, FileValidator>(new TransientLifetimeManager());
            _container.RegisterType<IFileInfoWrapper, FileInfoWrapper>(new TransientLifetimeManager());
            _container.RegisterType<IFileUtilitiesWrapper, FileUtilitiesWrapper>(new TransientLifetimeManager());
            _container.RegisterType<IRouteMatcher<IWebResourceRequest>, RouteMatcher<IWebResourceRequest>>(new TransientLifetimeManager());
            _container.RegisterType<IModelConverter, ModelConverter>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ITaskCache, TaskCache>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ITaskPropertiesFormatHelper, TaskPropertiesFormatHelper>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ITaskManager, TaskManager>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IFormFieldFactory, FormFieldFactory>(new TransientLifetimeManager());
            _container.RegisterType<IWorkDataProvider, WorkDataProvider>(new TransientLifetimeManager());
            _container.RegisterType<ISearchDataProviderFactory, SearchDataProviderFactory>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IFormTemplateController, FormTemplateController>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IDictationFileHelper, DictationFileHelper>(new TransientLifetimeManager());
            _container.RegisterType<INotifyUnlockHelper, NotifyUnlockHelper>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ITranscriptionFileWriter, TranscriptionFileWriter>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ITranscriptionHelper, TranscriptionHelper>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IPendingTranscriptionHandler, PendingTranscriptionHandler>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IPendingAttachmentHandler, PendingAttachmentHandler>(new ContainerControlledLifetimeManager());
            _container.RegisterType<INotificationService, NotificationService>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IDateTimeOffsetWrapper, DateTimeOffsetWrapper>(new TransientLifetimeManager());
            _container.RegisterType<IDownloadManager, DownloadManager>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ISaveFileDialogWrapper, SaveFileDialogWrapper>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IUrlProvider, UrlProvider>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IHubTelemetryHelper, HubTelemetryHelper>(new TransientLifetimeManager());
            _container.RegisterType<ITaskWriter, TaskWriter>(new TransientLifetimeManager());
            _container.RegisterType<IMostRecentlyUsedWriter, MostRecentlyUsedWriter>(new ContainerControlledLifetimeManager()); 
            _container.RegisterType<IUserSettingsWriter, UserSettingsWriter>(new TransientLifetimeManager());
            _container.RegisterType<IDateTimeOffsetWrapper, DateTimeOffsetWrapper>(new TransientLifetimeManager());
            _container.RegisterType<ITaskApplicationJumpListManager, TaskApplicationJumpListManager>(new TransientLifetimeManager());
            _container.RegisterType<IAmbientEligibilityHelper, AmbientEligibilityHelper>(new TransientLifetimeManager());

            // The toolbar and settings views below are registered here so the container can build
            // them when RegisterViews places them in their regions.
            _container.RegisterType<INewTaskToolbarViewModel, NewTaskToolbarViewModel>(new TransientLifetimeManager());
            _container.RegisterView<object, NewTaskToolbarView, INewTaskToolbarViewModel>(new TransientLifetimeManager());
            _container.RegisterType<IManageFormTemplatesSettingsNavigationViewModel, ManageFormTemplatesSettingsNavigationViewModel>(new TransientLifetimeManager());
            _container.RegisterView<object, ManageFormTemplatesSettingsNavigationView, IManageFormTemplatesSettingsNavigationViewModel>(new TransientLifetimeManager(), _injectionMemberFactory);
            _container.RegisterType<IManageFormTemplatesSettingsViewModel, ManageFormTemplatesSettingsViewModel>(new TransientLifetimeManager());
            // This view is registered as object under its full type name, so it can be resolved by
            // that name without the interface-to-view-model pairing that RegisterView performs for
            // the other views.
            _container.RegisterType<object, ManageFormTemplatesSettingsView>(typeof(ManageFormTemplatesSettingsView).FullName);
            _container.RegisterType<IProofingPreferencesViewModel, ProofingPreferencesViewModel>(new TransientLifetimeManager());
            _container.RegisterView<object, ProofingPreferencesView, IProofingPreferencesViewModel>(new TransientLifetimeManager(), _injectionMemberFactory);

            // Search predicate builders are transient, so each resolving consumer gets its own
            // builder.
            _container.RegisterType<IPredicateBuilderFactory, PredicateBuilderFactory>(new TransientLifetimeManager());
            _container.RegisterType<ISearchPredicateBuilder<FilteredTaskQueryParameters>, TasksSearchPredicateBuilder>(
                new TransientLifetimeManager());
            _container.RegisterType<IFormTemplateSearchPredicateBuilder<FilteredQueryParameters>, FormTemplateSearchPredicateBuilder>(
                new TransientLifetimeManager());
            // With no lifetime manager, Unity registers the type as transient, giving a new view
            // model on each resolve; the same holds for the later registrations that pass none.
            _container.RegisterType<ISearchGridViewModel, SearchGridViewModel>();
            _container.RegisterType<object, SearchGridView>(typeof(SearchGridView).FullName,
                new TransientLifetimeManager());
            _container.RegisterType<ISearchToolbarViewModel, SearchToolbarViewModel>();
            _container.RegisterView<object, SearchToolbarView, ISearchToolbarViewModel>(new TransientLifetimeManager(), _injectionMemberFactory);

            _container.RegisterType<ITaskWindowViewModel, TaskWindowViewModel>(new TransientLifetimeManager());
            _container.RegisterType<IRecorderHelper, RecorderHelper>(new TransientLifetimeManager());
            _container.RegisterType<IVoiceFileLoader, VoiceFileLoader>();
            _container.RegisterType<IAsyncRecordingFactory, AsyncRecordingFactory>();
            _container.RegisterType<IRecordingStateAwaiter, RecordingStateAwaiter>(); 
            // The view is paired with the concrete TaskWindowViewModel type rather than the
            // ITaskWindowViewModel interface registered just above.
            _container.RegisterView<ITaskWindowView, TaskWindowView, TaskWindowViewModel>(new TransientLifetimeManager());
            _container.RegisterType<ITaskVerificationFactory, TaskVerificationFactory>(new TransientLifetimeManager());
            // Named, as the helpers take the validators as an array, which Unity fills from named registrations only.
            _container.RegisterType<ITaskValidator, TaskValidator>(nameof(TaskValidator), new TransientLifetimeManager());
            _container.RegisterType<IEmailFileHelper, EmailFileHelper>(new TransientLifetimeManager());
            _container.RegisterType<ISystemProcessHelper, SystemProcessHelper>(new TransientLifetimeManager());
            _container.RegisterType<ITranscriptionDocumentConverter, TranscriptionDocumentConverter>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IIdxFileConverter, IdxFileConverter>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ITranscriptionProvider, TranscriptionProvider>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IMostRecentlyUsedProvider, MostRecentlyUsedProvider>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ITaskProvider, TaskProvider>(new ContainerControlledLifetimeManager());
            // A concrete class registered by itself, transient, so each resolve gives a separate
            // behavior instance.
            _container.RegisterType<CloseOnTaskUnlockBehavior>(new TransientLifetimeManager());

            // Runs after the registrations above because the regions resolve these view types from
            // the container when they are shown.
            RegisterViews();

            // The profile is registered as a singleton and then resolved, so the container injects
            // its constructor dependencies before it is handed to TypeMapper.
            _container.RegisterType<Profile, MapperProfile>(new ContainerControlledLifetimeManager());
            TypeMapper.AddMapperProfile(_container.Resolve<Profile>());
            // Components that take IMapper receive the shared TypeMapper.Instance rather than a
            // new mapper per resolve.
            _container.RegisterInstance<IMapper>(TypeMapper.Instance);

            // Resolving here creates the singleton TaskManager at once instead of on first use, so
            // a missing dependency fails during module start-up.
            ITaskManager taskManager = _container.Resolve<ITaskManager>();
            // RegisterInstance stores the same object, so code that asks for
            // ITaskWindowStateService and code that asks for ITaskManager share one TaskManager
            // and its state.
            _container.RegisterInstance<ITaskWindowStateService>(taskManager);

            if (Application.Current != null && Application.Current.Dispatcher != null)
            {
                // The dispatcher is registered again before the interceptors start;
                // InterceptorManager.Initialize receives the container with all of the above in
                // place.
                _container.RegisterInstance(typeof(Dispatcher), Application.Current.Dispatcher, new ContainerControlledLifetimeManager());
                InterceptorManager.Initialize(_container);
            }
        }

        /// <summary>
        /// Both toolbar views go into the same ToolBarRegion, while the three settings views each
        /// take a separate region (content, navigation and preferences).
        /// </summary>
        private void RegisterViews()
        {
            _regionManager.RegisterViewWithRegion(RegionNames.ToolBarRegion, typeof(SearchToolbarView));
            _regionManager.RegisterViewWithRegion(RegionNames.ToolBarRegion, typeof(NewTaskToolbarView));
            _regionManager.RegisterViewWithRegion(SettingsRegionNames.ContentRegion, typeof(ManageFormTemplatesSettingsView));
            _regionManager.RegisterViewWithRegion(SettingsRegionNames.NavigationRegion, typeof(ManageFormTemplatesSettingsNavigationView));
            _regionManager.RegisterViewWithRegion(SettingsRegionNames.PreferencesRegion, typeof(ProofingPreferencesView));
        }
    }
}
