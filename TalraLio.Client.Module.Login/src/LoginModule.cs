/*
 * Registers the login services in the Unity container, works out in the background which identity
 * provider the client must sign in against and, once all modules are loaded, either passes a
 * non-OIDC provider straight on through LoginEvent or starts an OpenID Connect logon through a
 * login view model. Initialize creates and starts the initialisation task. OnModulesLoaded waits
 * for its result, so the OIDC registrations and view model factory that the task makes exist
 * before any logon, re-login or logout handler needs them. A failed initialisation or a missing
 * provider shows a message box and publishes ShutdownEvent.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Encryption;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Extensions;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Unity;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Forms.DataProviders;
using TalraLio.Client.Forms.DataProviders.Interfaces;
using TalraLio.Client.Module.Login.Credentials;
using TalraLio.Client.Module.Login.Events;
using TalraLio.Client.Module.Login.Properties;
using TalraLio.Client.Module.Login.Providers;
using TalraLio.Client.Module.Login.Tokens;
using TalraLio.Client.Module.Login.View;
using TalraLio.Client.Module.Login.ViewModel;
using TalraLio.Client.Module.Login.Worker;
using TalraLio.Client.Oidc;
using TalraLio.Client.Oidc.Serialization;
using TalraLio.Services.Common.Faults;
using TalraLio.Shared.WebBrowserControl;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.PubSubEvents;
using Unity;
using Unity.Lifetime;
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;

namespace TalraLio.Client.Module.Login
{
    [Module(ModuleName = "LoginModule")]
    [ModuleDependency("LifecycleModule")]
    public class LoginModule : IModule
    {
        private readonly IUnityContainer _container;
        private readonly IEventAggregator _eventAggregator;
        private readonly IThreadOptionProvider _threadOptionProvider;
        private ILoginManager _loginManager;
        /// <summary>
        /// Created unstarted in Initialize and read only in OnModulesLoaded, where its result
        /// becomes _authority.
        /// </summary>
        private Task<TalraLio.Core.IdentityProviders.IdentityProvider> _initialisationTask;
        /// <summary>
        /// _viewModelFactory is set only when the provider uses OpenID Connect, and _loginViewModel
        /// only once such a logon has started.
        /// </summary>
        private ILoginViewModelFactory _viewModelFactory;
        private TalraLio.Core.IdentityProviders.IdentityProvider _authority;
        private ILoginViewModel _loginViewModel;

        public LoginModule(IUnityContainer container, IEventAggregator eventAggregator, IThreadOptionProvider threadOptionProvider)
        {
            _container = container;
            _eventAggregator = eventAggregator;
            _threadOptionProvider = threadOptionProvider;
        }

        public void Initialize()
        {
            _container.RegisterType<IDataProtectorFactory, DataProtectorFactory>(new TransientLifetimeManager());
            _container.RegisterType<TalraLio.Client.API.Serialization.ISerializer, TalraLio.Client.API.Serialization.JsonSerializer>(new ContainerControlledLifetimeManager());
            _container.RegisterType<TalraLio.Client.API.Serialization.IJsonSerializer, TalraLio.Client.API.Serialization.JsonSerializer>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IAuthorityManager, AuthorityManager>(new TransientLifetimeManager());
            _container.RegisterType<ILoginManager, LoginManager>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ILanguageHelper, LanguageHelper>(new ContainerControlledLifetimeManager());
            // RegisterTypeIfMissing leaves in place any dispatcher registration another module
            // already made.
            _container.RegisterTypeIfMissing<IDispatcherProvider, DispatcherProvider>(false);
            _container.RegisterTypeIfMissing<IDispatcher, DispatcherWrapper>(false);
            _container.RegisterType<IInitialFormObjectDataProvider, InitialFormObjectDataProvider>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IMessageBox, MessageBoxWrapper>(new TransientLifetimeManager());
            _container.RegisterType<TalraLio.Client.API.Common.Wrappers.IEnvironmentWrapper, TalraLio.Client.API.Common.Wrappers.EnvironmentWrapper>(new TransientLifetimeManager());
            // Passing true keeps a strong reference to the handler, so this subscription is not
            // dropped when nothing else holds the module; the other two subscriptions use Prism's
            // default weak reference.
            _eventAggregator.GetEvent<ModulesLoadedEvent>().Subscribe(x => OnModulesLoaded(), _threadOptionProvider.UserInterface, true);
            _eventAggregator.GetEvent<ShutdownEvent>().Subscribe(OnShutdown, _threadOptionProvider.UserInterface);
            _eventAggregator.GetEvent<LogoutEvent>().Subscribe(OnLogout, _threadOptionProvider.UserInterface);
            // The task is created without starting so the initialisation service gets it first,
            // and it then runs on the TaskScheduler taken from the container rather than the
            // default scheduler.
            _initialisationTask = new Task<TalraLio.Core.IdentityProviders.IdentityProvider>(InitialiseLogin);

            _container.Resolve<IModuleInitialisationService>().AddInitialisationTask(_initialisationTask);
            _initialisationTask.Start(_container.Resolve<TaskScheduler>());
        }

        private TalraLio.Core.IdentityProviders.IdentityProvider InitialiseLogin()
        {
            _loginManager = _container.Resolve<ILoginManager>();
            // A null authority skips every OIDC registration below; OnModulesLoaded turns it into
            // an error message and a shutdown.
            var authority = _loginManager.Initialise();

            if (authority != null && authority.UseOpenIdConnect)
            {
                // These registrations run on the initialisation task before OnModulesLoaded reads
                // its result, so later resolutions on the UI thread see them.
                _container.RegisterType<ILoginInterceptorBase, LoginInterceptor>(new TransientLifetimeManager());
                _container.RegisterType<ILoginCertificateInterceptorBase, LoginCertifateInterceptor>(new TransientLifetimeManager());
                _container.RegisterType<IWebView2Settings, Webview2Settings>(new TransientLifetimeManager());
                _container.RegisterType<ILoginWorker, LoginWorker>(new ContainerControlledLifetimeManager());
                _container.RegisterType<ILoginViewModelFactory, LoginViewModelFactory>(new ContainerControlledLifetimeManager());
                _container.RegisterType<ILoginView, LoginView>(new TransientLifetimeManager());
                _container.RegisterType<IOidcClientWrapper, OidcClientWrapper>(new ContainerControlledLifetimeManager());
                _container.RegisterType<ILanguageHelper, LanguageHelper>(new ContainerControlledLifetimeManager());
                _container.RegisterType<ICredentialsManager, CredentialsManager>(new TransientLifetimeManager());
                _container.RegisterType<ICredentialsFactory, CredentialsFactory>(new TransientLifetimeManager());
                _container.RegisterType<ITokenManagerFactory, TokenManagerFactory>(new TransientLifetimeManager());
                _container.RegisterType<ITokenProtector, TokenProtector>(new ContainerControlledLifetimeManager());
                _container.RegisterType<ITokenRefreshHandler, TokenRefreshHandler>(new ContainerControlledLifetimeManager());
                _container.RegisterType<TalraLio.Client.Oidc.Serialization.IJsonSerializer, TalraLio.Client.Oidc.Serialization.JsonSerializer>(new ContainerControlledLifetimeManager());
                // The ILoginWorker singleton registered as an instance, so every IResponseProcessor
                // resolution (the login interceptor) returns the worker whose LoginEvent the states hear.
                _container.RegisterInstance<IResponseProcessor>((LoginWorker)_container.Resolve<ILoginWorker>());
                _container.RegisterType<ISystemBrowserFactory, SystemBrowserFactory>(new ContainerControlledLifetimeManager());
                _container.RegisterType<IEnvironmentSettings, EnvironmentSettings>(new ContainerControlledLifetimeManager());
                // Both subscriptions exist only for OIDC providers, which is why
                // OnValidateCredentials can use _viewModelFactory without a null check.
                _eventAggregator.GetEvent<OidcLoggedInEvent>().Subscribe(x => OnOidcLoggedIn(), _threadOptionProvider.Background);
                _eventAggregator.GetEvent<EnterCredentialsEvent>().Subscribe(OnValidateCredentials, _threadOptionProvider.UserInterface);
                _viewModelFactory = _container.Resolve<ILoginViewModelFactory>();
            }

            return authority;
        }

        private void OnModulesLoaded()
        {
            try
            {
                // GetAwaiter().GetResult() blocks the UI thread until InitialiseLogin finishes and
                // rethrows its original exception instead of an AggregateException, which lets
                // ShowErrorMessage test the exception's type.
                _authority = _initialisationTask.GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex);
                _eventAggregator.GetEvent<ShutdownEvent>().Publish(new ShutdownEventArgs(this));
                return;
            }

            if (_authority == null)
            {
                _container.Resolve<IMessageBox>().ShowNotification(Resources.Error_AuthorityUnavailable, Resources.Error_Title, MessageBoxImage.Hand);
                _eventAggregator.GetEvent<ShutdownEvent>().Publish(new ShutdownEventArgs(this));
                return;
            }

            // Without OpenID Connect no view model is built; subscribers to LoginEvent receive the
            // provider and carry on the login themselves.
            if (!_authority.UseOpenIdConnect)
            {
                _eventAggregator.GetEvent<LoginEvent>().Publish(_authority);
                return;
            }

            // For an OidcIdentityProvider with AllowEmbeddedBrowser false the view model is
            // created for the external browser; for any other provider it gets true for embedded.
            _loginViewModel = _viewModelFactory.CreateLoginViewModel(IsUsingExternalBrowser());
            _loginViewModel.Logon();
        }

        private void ShowErrorMessage(Exception ex)
        {
            // If ex is not a FaultException<ServiceFault> the null-conditional yields null, which
            // never equals the error code. So only that fault with the legacy authentication code,
            // or an unreachable endpoint, gives the offline message; every other exception gives
            // the internal server error text.
            if ((ex as FaultException<ServiceFault>)?.Detail.ErrorCode == (int)TalraLio.Core.ErrorCode.LegacyAuthenticationError ||
                ex is EndpointNotFoundException)
            {
                _container.Resolve<IMessageBox>().ShowNotification(Resources.Error_YouSeemToBeOffline, Resources.Error_Title,
                    MessageBoxImage.Hand);
            }
            else
            {
                _container.Resolve<IMessageBox>().ShowNotification(Resources.Error_InternalServerErrorContent, Resources.Error_Title,
                    MessageBoxImage.Hand);
            }
        }

        private void OnOidcLoggedIn()
        {
        }
        private void OnValidateCredentials(EnterCredentialsEventArgs args)
        {
            // Each EnterCredentialsEvent builds a new re-login view model, separate from
            // _loginViewModel, and starts it with the event's user name as the login hint.
            var loginViewModel = _viewModelFactory.CreateReLoginViewModel(IsUsingExternalBrowser());
            loginViewModel.LogonWithHint(args.UserName);
        }

        private async void OnLogout(LogoutEventArgs args)
        {
            // When no OIDC logon has started, whether it is too early or the provider is not OIDC,
            // logout does nothing. Once _loginViewModel is set, _authority is non-null, so its Url
            // can be passed as the logout target.
            if (_loginViewModel == null)
            {
                return;
            }

            await _loginViewModel.LogoutAsync(_authority.Url);
        }

        private void OnShutdown(ShutdownEventArgs args)
        {
        }

        private bool IsUsingExternalBrowser()
        {
            // False when _authority is null or not an OidcIdentityProvider; true only for an OIDC
            // provider that forbids the embedded browser.
            return _authority is TalraLio.Core.IdentityProviders.OidcIdentityProvider oidcIdentityProvider && !oidcIdentityProvider.AllowEmbeddedBrowser;
        }
    }
}
