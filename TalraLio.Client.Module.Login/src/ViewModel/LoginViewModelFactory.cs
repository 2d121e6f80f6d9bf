/*
 * Creates login and re-login view models from the Unity container, choosing the system-browser
 * variant or the embedded one from a flag. The constructor registers the embedded types with a
 * transient lifetime, so each Create call builds a fresh instance whose dependencies the container
 * fills in.
 */
using System.Diagnostics.CodeAnalysis;
using Unity;
using Unity.Lifetime;

namespace TalraLio.Client.Module.Login.ViewModel
{
    [ExcludeFromCodeCoverage] // We are testing each individual view model not the Factory
    internal class LoginViewModelFactory : ILoginViewModelFactory
    {
        private readonly IUnityContainer _container;

        public LoginViewModelFactory(IUnityContainer container)
        {
            _container = container;

            // Transient lifetime means a new view model is resolved for each call, rather than a
            // shared one.
            _container.RegisterType<LoginViewModel>(new TransientLifetimeManager());
            _container.RegisterType<ReLoginViewModel>(new TransientLifetimeManager());
            _container.RegisterType<ExternalLoginViewModel>(new TransientLifetimeManager());
        }

        public ILoginViewModel CreateLoginViewModel(bool useExternalBrowser)
        {
            // The conditional needs the cast because the two branches have different concrete
            // types. True picks the system-browser variant.
            return useExternalBrowser
                ? _container.Resolve<ExternalLoginViewModel>()
                : (ILoginViewModel)_container.Resolve<LoginViewModel>();
        }

        public ILoginViewModel CreateReLoginViewModel(bool useExternalBrowser)
        {
            return useExternalBrowser
                ? _container.Resolve<ExternalReLoginViewModel>()
                : (ILoginViewModel)_container.Resolve<ReLoginViewModel>();
        }
    }
}
