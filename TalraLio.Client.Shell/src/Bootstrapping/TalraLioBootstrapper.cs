using System;
using System.Configuration;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.UnityExtensions;
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Constants;
using TalraLio.Client.API.Configuration;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Unity;
using TalraLio.Client.Infrastructure.RegionAdapters;
using TalraLio.Client.Shell.Initialisation;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Navigation;
using TalraLio.Client.Infrastructure.Controls;
using Microsoft.Practices.Prism.PubSubEvents;
using Unity;
using Unity.Lifetime;

namespace TalraLio.Client.Shell.Bootstrapping
{
    /// <summary>
    /// The program's start: the container filled by UnityRegistrationManager (over the client API's container),
    /// the region adapters of 029, the shell (shown by the lifecycle module's WindowManager once the user is logged
    /// in), the version check, then the modules of <see cref="ShellModules"/> in dependency order; when they are all
    /// initialised and the initialisation tasks they added (043 IModuleInitialisationService) are done, the
    /// ModuleInitialisationManager publishes ModulesLoadedEvent (the login module then signs the user in). The
    /// preloaders registered by UnityRegistrationManager are run by the lifecycle module's BackgroundLoader.
    /// </summary>
    public class TalraLioBootstrapper : UnityBootstrapper
    {
        /// <summary>appSettings key naming the client application (a TalraLioApplication name); Hub when absent.</summary>
        public const string ClientApplicationSetting = "ClientApplication";

        private readonly IBootstrapperContext _context = new BootstrapperContext();
        private IClientApplication _clientApplication;
        private IApiContainer _apiContainer;

        protected override IModuleCatalog CreateModuleCatalog() => ShellModules.AddTo(new ModuleCatalog());

        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();

            var applicationName = ConfigurationManager.AppSettings[ClientApplicationSetting];
            var application = string.IsNullOrEmpty(applicationName)
                ? TalraLioApplication.Hub
                : (TalraLioApplication)Enum.Parse(typeof(TalraLioApplication), applicationName, true);

            // The program's log (Serilog, from the logging settings of the configuration); the API's and the
            // application's ILogger (TalraLio.Client.API.Logging.Logger) write to it, and so does the legacy logger
            // (061 CalriNor) through the log's adapter (none from a NullLogger: CalriNor then keeps its own).
            var log = new TalraLio.Client.Logging.LogConfiguration().CreateLogger();
            Container.RegisterInstance<TalraLio.Client.Logging.ILogger>(log);
            TalraLio.Logging.CalriNor.LoggerInstance = log.GetLegacyEventLogger();

            _clientApplication = new ClientApplication(application);
            _apiContainer = new ApiContainer(_clientApplication);
            Container.RegisterInstance(_clientApplication);
            Container.RegisterInstance(_apiContainer);

            new UnityRegistrationManager(_apiContainer).RegisterAll(Container, _context);

            // The display language that the language page (057) saves applies from the next start; none: Windows'.
            var culture = _context.Session.GetService<IUserService>().GetUserConfigSettings().Culture;
            if (!string.IsNullOrEmpty(culture))
            {
                CultureInfo.DefaultThreadCurrentUICulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            }

            var moduleInitialisationManager = new ModuleInitialisationManager();
            Container.RegisterInstance<IModuleInitialisationManager>(moduleInitialisationManager, new ContainerControlledLifetimeManager());
            Container.RegisterInstance<IModuleInitialisationService>(moduleInitialisationManager, new ContainerControlledLifetimeManager());
        }

        protected override RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            var mappings = base.ConfigureRegionAdapterMappings();
            mappings.RegisterMapping(typeof(BarManager), Container.Resolve<BarManagerRegionAdapter>());
            mappings.RegisterMapping(typeof(TileBar), Container.Resolve<TileBarRegionAdapter>());
            mappings.RegisterMapping(typeof(RibbonMergeControl), Container.Resolve<RibbonMergeControlRegionAdapter>());
            return mappings;
        }

        protected override DependencyObject CreateShell()
        {
            return (DependencyObject)Container.Resolve<IShell>();
        }

        protected override void InitializeShell()
        {
            Application.Current.MainWindow = (Window)Shell;
        }

        /// <summary>
        /// The modules start only when the server accepts this client version; otherwise the user has seen the
        /// checker's error dialog and the program ends.
        /// </summary>
        protected override async void InitializeModules()
        {
            if (!await CheckVersionCompatibilityAsync())
            {
                Application.Current.Shutdown();
                return;
            }

            base.InitializeModules();

            var moduleInitialisationManager = Container.Resolve<IModuleInitialisationManager>();
            moduleInitialisationManager.CompleteTasks();
            moduleInitialisationManager.LoadingComplete(Container.Resolve<IEventAggregator>());
        }

        private Task<bool> CheckVersionCompatibilityAsync()
        {
            var checker = new VersionCompatibilityChecker(
                Container.Resolve<ILogger>(),
                _clientApplication,
                _context.Session.GetService<IEnvironmentService>(),
                _apiContainer.Resolve<IServiceAddressProvider>());
            return checker.CheckAsync();
        }
    }
}
