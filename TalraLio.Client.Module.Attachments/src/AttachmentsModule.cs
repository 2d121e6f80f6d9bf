/*
 * When Prism initialises the module, it registers the attachment services, the preferences view,
 * and the add-in host and manager in the Unity container, then places the preferences view in the
 * preferences region. Defaults for the task factory, file accessor and logger are added only when
 * nothing is registered for them yet. Add-in discovery does not start here; the session's
 * StateChanged handler starts it through the singleton manager once the session reaches a
 * connected or offline state.
 */
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.AddIns.Common;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Threading;
using TalraLio.Client.Common.Infrastructure.Unity;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.AddIns.Attachments.Host;
using TalraLio.Client.Common.UI.AttachmentsIconHelper;
using TalraLio.Client.Module.Attachments.Helpers;
using TalraLio.Client.Module.Attachments.View;
using TalraLio.Client.Module.Attachments.ViewModel;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity; using Unity.Lifetime;

namespace TalraLio.Client.Module.Attachments
{
    /// <summary>
    /// This class is excluded as it is hard to test.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [Module(ModuleName = "AttachmentsModule")]
    public class AttachmentsModule: IModule
    {
        private readonly IUnityContainer _container;
        private readonly IRegionManager _regionManager;

        public AttachmentsModule(IUnityContainer container, IRegionManager regionManager)
        {
            _container = container;
            _regionManager = regionManager;
        }

        public void Initialize()
        {
            _container.RegisterType<IAttachmentsPreferencesViewModel, AttachmentsPreferencesViewModel>(
                new TransientLifetimeManager());

            _container.RegisterView<IAttachmentsPreferencesView, AttachmentsPreferencesView,
                IAttachmentsPreferencesViewModel>(new TransientLifetimeManager());

            _container.RegisterType<ICancellationToken, CancellationTokenWrapper>(new TransientLifetimeManager());
            _container.RegisterType<ICancellationTokenProvider, CancellationTokenProvider>(new TransientLifetimeManager());
            _container.RegisterType<IFileManager, FileManager>(new TransientLifetimeManager());

            // These guarded registrations keep any mapping that was registered earlier instead of
            // replacing it.
            if (!_container.IsRegistered<ITaskFactory>())
            {
                _container.RegisterType<ITaskFactory, TaskFactory>(new TransientLifetimeManager());
            }

            if (!_container.IsRegistered<IFileAccessor>())
            {
                _container.RegisterType<IFileAccessor, FileAccessor>(new TransientLifetimeManager());
            }

            // Resolved here both to supply the logger and for the StateChanged subscription at the
            // end.
            var session = _container.Resolve<ISession>();
            if (!_container.IsRegistered<ILoggerService>())
            {
                // The logger comes from the session's services and is registered as one shared
                // instance.
                var logger = session.GetService<ILoggerService>();
                _container.RegisterInstance(logger, new ContainerControlledLifetimeManager());
            }

            _container.RegisterType<IAttachmentAddInHostProvider, AttachmentAddInHostProvider>(new TransientLifetimeManager());

            // Depends on the provider registration above. GetHost runs once here, and the returned
            // host is registered as a container-controlled instance, so every later resolve
            // returns that same object.
            _container.RegisterInstance(_container.Resolve<IAttachmentAddInHostProvider>().GetHost(),
                new ContainerControlledLifetimeManager());

            // Container-controlled lifetime makes the manager a single instance. The instance
            // whose Initialise ran is therefore the one whose AddIns and AddInDiscoveryTask other
            // code sees.
            _container.RegisterType<IAttachmentAddInManager, AddInManager>(new ContainerControlledLifetimeManager());

            _container.RegisterType<IFileValidator, FileValidator>(new TransientLifetimeManager());
            _container.RegisterType<IFileValidatorSettings, FileValidatorSettings>(new TransientLifetimeManager());
            _container.RegisterType<IIconHelper, IconHelper>(new TransientLifetimeManager());
            _container.RegisterType<IFileUtilitiesWrapper, FileUtilitiesWrapper>(new TransientLifetimeManager());
            RegisterViewsToRegions();

            // Subscribed after all registrations, because the handler resolves the manager.
            session.StateChanged += OnSessionStateChanged;
        }

        private void OnSessionStateChanged(State state)
        {
            // Initialise runs on each change into any of these three states, but the handler
            // unsubscribes only on Connected. After ManualOffline or Online it keeps listening for
            // later changes.
            if (state == State.Connected || state == State.ManualOffline || state == State.Online)
            {
                var manager = _container.Resolve<IAttachmentAddInManager>();
                manager.Initialise();

                if (state == State.Connected)
                {
                    var session = _container.Resolve<ISession>();
                    session.StateChanged -= OnSessionStateChanged;
                }
            }
        }

        /// <summary>
        /// Prism creates the view by type for the preferences region when that region is created.
        /// </summary>
        public void RegisterViewsToRegions()
        {
            _regionManager.RegisterViewWithRegion(SettingsRegionNames.PreferencesRegion,
                typeof(AttachmentsPreferencesView));
        }
    }
}
