/*
 * Fills a Unity container with the shell client's registrations during bootstrapping. Stateless
 * helpers are registered as transient, shared services as container-controlled singletons, and
 * objects already built by the API container are registered as instances. RegisterAll resolves
 * IInjectionMemberFactory part-way through, so its mapping must come before that resolve. It also
 * sets the config editor and session on the bootstrapper context before registering those same
 * objects, so the context and the container hold the same instances. Two private helpers add the
 * named preloaders and the local credential storage types.
 */
using Unity;
using Unity.Lifetime;

namespace TalraLio.Client.Shell.Initialisation
{
	using System.Threading.Tasks;

	using TalraLio.Client.API;
	using TalraLio.Client.API.Common.Encryption;
	using TalraLio.Client.API.Common.Utility;
	using TalraLio.Client.API.Common.Wrappers;
	using TalraLio.Client.API.DataProtection;
	using TalraLio.Client.Common;
	using TalraLio.Client.Common.Configuration;
	using TalraLio.Client.Common.Infrastructure;
	using TalraLio.Client.Common.Infrastructure.Factories;
	using TalraLio.Client.Common.Infrastructure.Helpers;
	using TalraLio.Client.Common.Infrastructure.Interaction;
	using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
	using TalraLio.Client.Common.Infrastructure.Interfaces;
	using TalraLio.Client.Infrastructure.Commands;
	using TalraLio.Client.Infrastructure.Dialogs;
	using TalraLio.Client.Infrastructure.Dialogs.View;
	using TalraLio.Client.Infrastructure.Dialogs.ViewModel;
	using TalraLio.Client.Services.Common;
	using TalraLio.Client.Shell.Helper;
	using TalraLio.Client.Shell.View;
	using TalraLio.Client.Shell.ViewModel;
	using TalraLio.Logging;
	using TalraLio.Services.Factory.Interfaces;
	using TalraLio.WcfServices;

    /// <summary>
    /// Holds the config editor and API container whose objects RegisterAll copies into the Unity
    /// container.
    /// </summary>
    public class UnityRegistrationManager : IUnityRegistrationManager
	{
		/// <summary>
		/// Placed on the bootstrapper context and then registered into Unity from there, so both
		/// point to one editor.
		/// </summary>
		private readonly IConfigEditor _configEditor;
		/// <summary>
		/// Source of the session, credential providers, token manager, service factory and settings
		/// provider; Unity receives the objects it returns, not registrations of its own for those
		/// types.
		/// </summary>
		private readonly IApiContainer _apiContainer;

		/// <summary>
		/// Creates a new ConfigEditor for callers that do not supply one.
		/// </summary>
		public UnityRegistrationManager(IApiContainer apiContainer)
			: this(new ConfigEditor(), apiContainer)
		{
		}

		public UnityRegistrationManager(IConfigEditor configEditor, IApiContainer apiContainer)
		{
			_configEditor = configEditor;
			_apiContainer = apiContainer;
		}

		/// <summary>
		/// Steps that resolve from the container depend on the registrations above them, and the
		/// context assignments must come before the instance registrations that read them back.
		/// </summary>
		public void RegisterAll(IUnityContainer unityContainer, IBootstrapperContext context)
		{
			//Register stateless services as transient
			unityContainer.RegisterType<IClientLanguageUtilities, ClientLanguageUtilities>(new TransientLifetimeManager());
			unityContainer.RegisterType<IProcessHelper, ProcessHelper>(new TransientLifetimeManager());
			unityContainer.RegisterType<IProcessPrioritySetter, ProcessPrioritySetter>(new TransientLifetimeManager());
			unityContainer.RegisterType<IPriorityViewModelRepository, PriorityViewModelRepository>(new TransientLifetimeManager());
			unityContainer.RegisterType<IInjectionMemberFactory, InjectionMemberFactory>(new TransientLifetimeManager());
			unityContainer.RegisterType<Talralio.Client.Common.Infrastructure.Interfaces.IFileExtensionHelper, FileExtensionHelper>(new TransientLifetimeManager());
			unityContainer.RegisterType<IThreadOptionProvider, ThreadOptionProvider>(new TransientLifetimeManager());
			// The dispatcher wrappers (043): the status bar's view model (051) takes one as its module initialises, before the login module.
			unityContainer.RegisterType<IDispatcherProvider, Client.Common.Infrastructure.Wrappers.DispatcherProvider>(new TransientLifetimeManager());
			unityContainer.RegisterType<IDispatcher, Client.Common.Infrastructure.Wrappers.DispatcherWrapper>(new TransientLifetimeManager());
			unityContainer.RegisterType<Client.Common.Infrastructure.Interfaces.ILoggingStopwatch,
				Client.Common.Infrastructure.Helpers.LoggingStopwatch>(new TransientLifetimeManager());

			//Register the shell as a singleton
			var shellInjector = unityContainer.Resolve<IInjectionMemberFactory>().CreateForDataContext(typeof(ShellViewModel));

			// The injection member built for ShellViewModel is attached to the Shell mapping, so
			// it applies when Unity constructs the single Shell instance kept by this container.
			unityContainer.RegisterType<IShell, Shell>(new ContainerControlledLifetimeManager(), shellInjector);
			// PerResolveLifetimeManager reuses one ShellViewModel within a single resolve graph,
			// while each top-level Resolve gets a new one.
			unityContainer.RegisterType(typeof(ShellViewModel), new PerResolveLifetimeManager());
			// This ApplicationWrapper, bound to IApplicationWrapper, is a different class from
			// ViewModel.ApplicationWrapper, which is bound to IApplication further down.
			unityContainer.RegisterType<IApplicationWrapper, Client.Common.Infrastructure.ApplicationWrapper>(new ContainerControlledLifetimeManager());

			// Any class taking a TaskScheduler receives TaskScheduler.Default, the thread-pool
			// scheduler.
			unityContainer.RegisterInstance(TaskScheduler.Default, new ContainerControlledLifetimeManager());

			unityContainer.RegisterType<IConnectionMonitor, ConnectionMonitor>(new ContainerControlledLifetimeManager());
			unityContainer.RegisterType<DevExpress.Mvvm.IApplicationJumpListService, ApplicationJumplistHelper>(new ContainerControlledLifetimeManager());
			unityContainer.RegisterType<IDateTimeWrapper, DateTimeWrapper>(new TransientLifetimeManager());
			unityContainer.RegisterType<IDirectoryWrapper, DirectoryWrapper>(new TransientLifetimeManager());
			unityContainer.RegisterType<TalraLio.Client.API.Wrappers.IRegistryAccessor, TalraLio.Client.API.Wrappers.RegistryAccessor>(new TransientLifetimeManager());
			// Logger is mapped for both ILogger and ILoggerBase; both mappings are transient, so
			// each resolve through either interface builds a separate Logger.
			unityContainer.RegisterType<TalraLio.Client.API.Logging.ILogger, TalraLio.Client.API.Logging.Logger>(new TransientLifetimeManager());
			unityContainer.RegisterType<TalraLio.Client.API.Common.Logging.ILoggerBase, TalraLio.Client.API.Logging.Logger>(new TransientLifetimeManager());
			unityContainer.RegisterType<INotificationDispatcher, NotificationDispatcher>(new ContainerControlledLifetimeManager());

			unityContainer.RegisterType<IErrorDispatcher, ErrorDispatcher>(new TransientLifetimeManager());
			unityContainer.RegisterType<ITaskValidation, TaskValidation>(new TransientLifetimeManager());
			unityContainer.RegisterType<IContinuationFactory, ContinuationFactory>(new TransientLifetimeManager());
			unityContainer.RegisterType<IUISettingsHelper, UISettingsHelper>(new ContainerControlledLifetimeManager());
			unityContainer.RegisterType<IScreenWrapper, ScreenWrapper>(new TransientLifetimeManager());
			unityContainer.RegisterType<IScreenCalculator, ScreenCalculator>(new TransientLifetimeManager());
			unityContainer.RegisterType<IGlobalCloseCommandProxy, GlobalClientCommandsProxy>(new TransientLifetimeManager());
			unityContainer.RegisterType<IDialogService, DialogService>(new ContainerControlledLifetimeManager());
			unityContainer.RegisterType<IEnvironmentWrapper, EnvironmentWrapper>(new ContainerControlledLifetimeManager());
			unityContainer.RegisterType<ICommandLineArgumentsHelper, CommandLineArgumentsHelper>(new ContainerControlledLifetimeManager());
			unityContainer.RegisterType<ICurrentUserManager, CurrentUserManager>(new ContainerControlledLifetimeManager());

			unityContainer.RegisterType<IProgressDialogService, ProgressDialogService>(new ContainerControlledLifetimeManager());
			// A named mapping from object to ProgressView, keyed by the view's full type name, so
			// the view is found by resolving object with that name; no lifetime manager is passed,
			// so Unity's default transient lifetime applies.
			unityContainer.RegisterType<object, ProgressView>(typeof(ProgressView).FullName);
			unityContainer.RegisterType<IProgressViewModel, ProgressViewModel>(new TransientLifetimeManager());
			// The date picker's view and view model (032), which the recorder's top bar, the devices' prompt and
			// the form fields take.
			unityContainer.Resolve<Client.Common.UI.DatePicker.DatePicker>().Initialise();
			// The editor and session are set on the context first; the two RegisterInstance calls
			// below read them back from the context.
			context.ConfigEditor = _configEditor;
			// The session comes from the API container, not from Unity.
			context.Session = _apiContainer.Resolve<ISession>();

			RegisterPreloaders(unityContainer);
			ConfigureLocalCredentialsStorage(unityContainer);
			unityContainer.RegisterInstance(context.ConfigEditor, new ContainerControlledLifetimeManager());
			unityContainer.RegisterInstance(context.Session, new ContainerControlledLifetimeManager());
			// RegisterInstance without a lifetime manager uses Unity's container-controlled
			// default, so these providers are shared singletons owned by the API container's
			// graph.
			unityContainer.RegisterInstance(_apiContainer.Resolve<Core.Credentials.ICredentialsProvider>());
			unityContainer.RegisterInstance(_apiContainer.Resolve<TalraLio.Client.API.Comms.IClientCredentialsProvider>());
			unityContainer.RegisterInstance(_apiContainer.Resolve<ISecurityTokenManager>());
			unityContainer.RegisterType<IInteractionRequestService, InteractionRequestService>(new ContainerControlledLifetimeManager());
			// Bound to IApplication, which is a different interface from IApplicationWrapper
			// above.
			unityContainer.RegisterType<TalraLio.Client.Shell.ViewModel.IApplication, ViewModel.ApplicationWrapper>(new ContainerControlledLifetimeManager());
			unityContainer.RegisterType<IRecorderRegionManager, RecorderRegionManager>(new ContainerControlledLifetimeManager());
			// The service factory and settings provider are copied from the API container, so
			// classes built by Unity share those same objects.
			unityContainer.RegisterInstance<IServiceFactory<ISystemConfigurationService>>(_apiContainer.Resolve<IServiceFactory<ISystemConfigurationService>>(), new ContainerControlledLifetimeManager());
			unityContainer.RegisterInstance<ISettingsProvider>(_apiContainer.Resolve<ISettingsProvider>(), new ContainerControlledLifetimeManager());
		}

		/// <summary>
		/// Both preloaders are registered under IPreloader with distinct names taken from nameof,
		/// so both registrations coexist and are returned when all named IPreloader registrations
		/// are resolved.
		/// </summary>
		private static void RegisterPreloaders(IUnityContainer unityContainer)
		{
			unityContainer.RegisterType<IPreloader, DevExpressPreloader>(nameof(DevExpressPreloader), new TransientLifetimeManager());
			unityContainer.RegisterType<IPreloader, DatabasePreloader>(nameof(DatabasePreloader), new TransientLifetimeManager());
		}

		/// <summary>
		/// Registers everything required to ruun the ILocalCredentialsManager
		/// </summary>
		/// <param name="unityContainer">The Unity registration container.</param>
		private void ConfigureLocalCredentialsStorage(IUnityContainer unityContainer)
		{
			// All six mappings are transient, so each resolve constructs new objects.
			unityContainer.RegisterType<ILocalCredentialStorage, LocalCredentialStorage>(new TransientLifetimeManager());
			unityContainer.RegisterType<IRandomNumberGenerator, RNGCryptoServiceProviderWrapper>(new TransientLifetimeManager());
			unityContainer.RegisterType<IDataProtectorFactory, DataProtectorFactory>(new TransientLifetimeManager());
			unityContainer.RegisterType<ILocalCredentialsManagerSettingsProvider, LocalCredentialsManagerSettingsProvider>(new TransientLifetimeManager());
			unityContainer.RegisterType<IFileAccessor, FileAccessor>(new TransientLifetimeManager());
			unityContainer.RegisterType<IPathHelper, FilePathHelper>(new TransientLifetimeManager());
		}
	}
}
