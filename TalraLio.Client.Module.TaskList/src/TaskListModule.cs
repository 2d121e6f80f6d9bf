/*
 * Plugs the task list features into a Prism application that uses a Unity container. Prism builds
 * the module through the container, which supplies the container, the injection member factory and
 * the region manager to the constructor. Prism then calls Initialize, and the module attributes
 * make Prism load RecorderModule and TasksModule before it. Initialize registers the dispatcher
 * and the task list's services, view models and views in the container first. Only after that does
 * it attach views to named regions, because the regions resolve those views from the same
 * container.
 */
namespace TalraLio.Client.Module.TaskList
{
    using System.Windows;
    using System.Windows.Threading;
    using TalraLio.Client.API.Model;
    using TalraLio.Client.Common.Infrastructure;
    using TalraLio.Client.Common.Infrastructure.Factories;
    using TalraLio.Client.Common.Infrastructure.Helpers;
    using TalraLio.Client.Common.Infrastructure.Presentation;
    using TalraLio.Client.Common.Infrastructure.Unity;
    using TalraLio.Client.Common.Infrastructure.Wrappers;
    using TalraLio.Client.Infrastructure;
    using TalraLio.Client.Infrastructure.Helpers;
    using TalraLio.Client.Module.TaskList.Helpers;
    using TalraLio.Client.Module.TaskList.Helpers.Notifications;
    using TalraLio.Client.Module.TaskList.Presentation.Tree;
    using TalraLio.Client.Module.TaskList.View;
    using TalraLio.Client.Module.TaskList.ViewModel;
    using TalraLio.Client.Module.TaskList.Virtualisation;
    using TalraLio.Core;
    using Microsoft.Practices.Prism.Modularity;
    using Microsoft.Practices.Prism.Regions;
    using Unity; using Unity.Lifetime; using Unity.Injection;

    /// <summary>
    /// Represents the task list module after login.
    /// </summary>
    [Module(ModuleName = "TaskListModule")]
    [ModuleDependency("RecorderModule")]
    [ModuleDependency("TasksModule")]
    public partial class TaskListModule : IModule
    {
        /// <summary>
        /// The container shared across the application; every registration in Initialize goes into
        /// it, so later resolutions anywhere in the program see these mappings.
        /// </summary>
        private readonly IUnityContainer _container;
        /// <summary>
        /// Passed on to some of the RegisterView calls in the first registration chain; the
        /// RegisterView calls in the second chain do not receive it.
        /// </summary>
        private readonly IInjectionMemberFactory _injectionMemberFactory;
        /// <summary>
        /// Used only by RegisterViews to tie view types to region names.
        /// </summary>
        private readonly IRegionManager _regionManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskListModule"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="injectionMemberFactory">The injection member factory.</param>
        /// <param name="regionManager">The region manager.</param>
        public TaskListModule(IUnityContainer container, IInjectionMemberFactory injectionMemberFactory, IRegionManager regionManager)
        {
            // The constructor only stores its dependencies and registers nothing, so none of these
            // types can be resolved until Prism calls Initialize.
            _container = container;
            _injectionMemberFactory = injectionMemberFactory;
            _regionManager = regionManager;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            // Both checks guard against running without a WPF Application, such as in a test host.
            // In that case no Dispatcher instance is registered here, and anything needing one
            // must get it elsewhere.
            if (Application.Current != null && Application.Current.Dispatcher != null)
            {
                // The generic type is inferred as Dispatcher, so every later request for a
                // Dispatcher from this container returns this same UI-thread dispatcher object.
                _container.RegisterInstance(Application.Current.Dispatcher);
            }

            // RegisterType returns the container, so one fluent chain performs every registration.
            // ContainerControlledLifetimeManager keeps a single instance per container, while
            // TransientLifetimeManager builds a new object on each resolve. For example, resolving
            // ITaskPropertiesFormatHelper twice yields one shared object, but resolving IFolderMap
            // twice yields two separate ones. Types that hold state shared between views, such as
            // ITreeViewItemStateCache or IUserViewModel, therefore need the container-controlled
            // lifetime to stay shared. The object registrations named by a view's full type name
            // give navigation a way to find that view by name.
            _container.RegisterType<IApplicationDispatcherWrapper, ApplicationDispatcherWrapper>(new TransientLifetimeManager())
                .RegisterType<ITaskPropertiesFormatHelper, TaskPropertiesFormatHelper>(new ContainerControlledLifetimeManager())
                .RegisterType<IFolderRightsManager, FolderRightsManager>(new ContainerControlledLifetimeManager())
                .RegisterType<IFolderNotificationFilter, FolderNotificationFilter>(new TransientLifetimeManager())
                .RegisterType<ITaskViewModelFactory, TaskViewModelFactory>(new TransientLifetimeManager())
                .RegisterType<IStatusViewModelFactory, StatusViewModelFactory>(new ContainerControlledLifetimeManager())
                .RegisterType<IObservableFolderTreeGenerator, ObservableFolderTreeGenerator>(new TransientLifetimeManager())
                .RegisterType<ITreeViewItemViewModelFactory, TreeViewItemViewModelFactory>(new TransientLifetimeManager())
                .RegisterType<IBindingOperationWrapper, BindingOperationWrapper>(new TransientLifetimeManager())
                .RegisterType<ITreeViewItemStateCache, TreeViewItemStateCache>(new ContainerControlledLifetimeManager())
                .RegisterType<IObservableFolderTree, ObservableFolderTree>(new TransientLifetimeManager())
                .RegisterType<IFolderMap, FolderMap>(new TransientLifetimeManager())
                .RegisterType<IFolderStructure, FolderStructure>(new TransientLifetimeManager())
                .RegisterType<IFolderTree, FolderTree>(new TransientLifetimeManager())
                .RegisterType<IFoldersViewModel, FoldersViewModel>(new TransientLifetimeManager())
                .RegisterType<IDownloadManager, DownloadManager>(new TransientLifetimeManager())
                .RegisterType<IThreadTimerWrapperFactory, ThreadTimerWrapperFactory>(new TransientLifetimeManager())
                .RegisterType<IFoldersView, FoldersView>(new TransientLifetimeManager())
                // TaskGridToolbar
                .RegisterType<ITaskGridToolbarViewModel, TaskGridToolbarViewModel>(new TransientLifetimeManager())
                .RegisterView<ITaskGridToolbarView, TaskGridToolbarView, ITaskGridToolbarViewModel>(new TransientLifetimeManager(), _injectionMemberFactory)
                .RegisterType<ITaskGridToolbarRightViewModel, TaskGridToolbarRightViewModel>(new TransientLifetimeManager())
                .RegisterView<ITaskGridToolbarRightView, TaskGridToolbarRightView, ITaskGridToolbarRightViewModel>(new TransientLifetimeManager(), _injectionMemberFactory)
                .RegisterType<IUserViewModel, UserViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<IUserHeaderViewModel, UserHeaderViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<ICursorManager, CursorManager>(new ContainerControlledLifetimeManager())
                .RegisterType<IUserProvider, UserProvider>(new TransientLifetimeManager())
                .RegisterType<IUserCollection, UserCollection>(new TransientLifetimeManager())
                .RegisterType<IUserRelationshipEditorViewModel, UserRelationshipEditorViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<ISecretarySearchFactory, SecretarySearchFactory>(new ContainerControlledLifetimeManager())
                .RegisterType<IUserShell, UserShell>(new ContainerControlledLifetimeManager())
                .RegisterType<IUserShellViewModel, UserShellViewModel>(new ContainerControlledLifetimeManager())
                .RegisterType<IEditUserNavigationViewModel, EditUserNavigationViewModel>(new TransientLifetimeManager())
                .RegisterView<object, EditUserNavigationView, IEditUserNavigationViewModel>(new TransientLifetimeManager(), _injectionMemberFactory)
                .RegisterType<IUserSearchConditionFactory, UserSearchConditionFactory>(new TransientLifetimeManager())
                .RegisterType<IUserRelationshipsViewModel, UserRelationshipsViewModel>(new TransientLifetimeManager())
                .RegisterType<object, UserRelationshipsView>(typeof(UserRelationshipsView).FullName)
                .RegisterType<IBatchLauncherViewModel, BatchLauncherViewModel>(new TransientLifetimeManager())
                .RegisterType<IBatchView, BatchView>(new TransientLifetimeManager())
                .RegisterType<IBatchViewModel, BatchViewModel>(new TransientLifetimeManager());

            // Runs between the two registration chains, so everything in the first chain is
            // already in the container when it is called.
            InitialiseTaskGridView();

            // This chain continues the same registrations: settings views and their navigation
            // entries, notification handling, and tooltip helpers. BundleScheduler,
            // EventQueueDispatcherFactory and the tooltip helpers are container-controlled, so
            // each is shared across the application. Here the RegisterView calls receive no
            // injection member factory.
            _container.RegisterType<INotificationSettingsViewModel, NotificationSettingsViewModel>(new TransientLifetimeManager())
                .RegisterType<object, NotificationSettingsView>(typeof(NotificationSettingsView).FullName)
                .RegisterType<INotificationSettingsNavigationViewModel, NotificationSettingsNavigationViewModel>(new TransientLifetimeManager())
                .RegisterView<object, NotificationSettingsNavigationView, INotificationSettingsNavigationViewModel>(new TransientLifetimeManager())
                .RegisterType<IBundleScheduler, BundleScheduler>(new ContainerControlledLifetimeManager())
                .RegisterType<IFoldersSettingsViewModel, FoldersSettingsViewModel>(new TransientLifetimeManager())
                .RegisterType<object, FoldersSettingsView>(typeof(FoldersSettingsView).FullName)
                .RegisterType<IFoldersSettingsNavigationViewModel, FoldersSettingsNavigationViewModel>(new TransientLifetimeManager())
                .RegisterView<object, FoldersSettingsNavigationView, IFoldersSettingsNavigationViewModel>(new TransientLifetimeManager())
                .RegisterType<ITaskGridPreferencesViewModel, TaskGridPreferencesViewModel>(new TransientLifetimeManager())
                .RegisterView<object, TaskGridPreferencesView, ITaskGridPreferencesViewModel>(new TransientLifetimeManager())
                .RegisterType<API.Common.Utility.ITaskFactory, API.Common.Utility.TaskFactoryEx>(new TransientLifetimeManager())
                .RegisterType<ITaskNotificationDispatcher, TaskNotificationDispatcher>(new TransientLifetimeManager())
                .RegisterType<IEventQueueDispatcherFactory, EventQueueDispatcherFactory>(new ContainerControlledLifetimeManager())
                .RegisterType<ISplitToolTipHelper, SplitToolTipHelper>(new ContainerControlledLifetimeManager())
                .RegisterType<IRecallToolTipHelper, RecallToolTipHelper>(new ContainerControlledLifetimeManager())
                .RegisterType<IUnlockToolTipHelper, UnlockToolTipHelper>(new ContainerControlledLifetimeManager());

            // Must run last: registering a view with a region makes Prism resolve it from the
            // container when that region is created. An unregistered interface such as
            // IFoldersView could not be built at that point.
            RegisterViews();
        }

        /// <summary>
        /// Attaches views to region names so Prism creates and places each view whenever a region
        /// with that name appears.
        /// </summary>
        private void RegisterViews()
        {
            // Views registered against the same region, such as both toolbar views in
            // ToolBarRegion, are all added to it. Interface types are resolved through the
            // mappings made in Initialize, and concrete types such as TaskGridView are built by
            // the container directly.
            _regionManager.RegisterViewWithRegion(RegionNames.ContentRegion, typeof(TaskGridView))
                .RegisterViewWithRegion(RegionNames.NavigationBarRegion, typeof(IFoldersView))
                .RegisterViewWithRegion(RegionNames.ToolBarRegion, typeof(ITaskGridToolbarView))
                .RegisterViewWithRegion(RegionNames.ToolBarRegion, typeof(ITaskGridToolbarRightView))
                .RegisterViewWithRegion(SettingsRegionNames.NavigationRegion, typeof(FoldersSettingsNavigationView))
                .RegisterViewWithRegion(SettingsRegionNames.NavigationRegion, typeof(NotificationSettingsNavigationView))
                .RegisterViewWithRegion(EditUserRegionNames.NavigationRegion, typeof(EditUserNavigationView))
                .RegisterViewWithRegion(EditUserRegionNames.HeaderRegion, typeof(UserHeaderView))
                .RegisterViewWithRegion(SettingsRegionNames.PreferencesRegion, typeof(TaskGridPreferencesView));
        }
    }
}
