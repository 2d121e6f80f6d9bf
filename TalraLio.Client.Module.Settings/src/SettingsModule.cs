/*
 * Registers the settings screens when Prism calls Initialize. It puts their view models and views
 * into the Unity container and attaches the views to named regions. Container-controlled
 * registrations give one shared instance per container, and transient ones give a new instance on
 * each resolve. The shared types are registered first. The region registrations come after, and
 * each preference page registers its own view model and view just before adding the view to the
 * preferences region. The order of pages within that region comes from each view's ViewSortHint,
 * not from the order of calls.
 */
#region Using Namespaces

using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Factories;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Unity;
using TalraLio.Client.Module.Settings.View;
using TalraLio.Client.Module.Settings.ViewModel;
using TalraLio.Client.Infrastructure;
using TalraLio.Client.API.Services.Interfaces;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using CommonServiceLocator;
using Unity;
using Unity.Lifetime;

#endregion

namespace TalraLio.Client.Module.Settings
{
    [Module(ModuleName = "SettingsModule")]
    public class SettingsModule : IModule
    {
        private readonly IUnityContainer _container;
        private readonly IInjectionMemberFactory _injectionMemberFactory;
        private readonly IRegionManager _regionManager;

        /// <summary>
        /// Only stores the collaborators; nothing is registered until Initialize runs.
        /// </summary>
        public SettingsModule(IUnityContainer container, IInjectionMemberFactory injectionMemberFactory, IRegionManager regionManager)
        {
            _container = container;
            _injectionMemberFactory = injectionMemberFactory;
            _regionManager = regionManager;
        }

        /// <summary>
        /// Initialises this instance.
        /// </summary>
        public void Initialize()
        {
            // Transient: every resolve of these interfaces builds a new object, so they hold no
            // state between uses.
            _container.RegisterType<IAmbientEligibilityHelper, AmbientEligibilityHelper>(new TransientLifetimeManager());
            _container.RegisterType<ISettingsToolbarViewModel, SettingsToolbarViewModel>(new TransientLifetimeManager());
            // Container-controlled: every resolve of this interface returns the same instance for
            // the container's lifetime.
            _container.RegisterType<ISettingsGlobalInteractionViewModel, SettingsGlobalInteractionViewModel>(new ContainerControlledLifetimeManager());
            // The toolbar view is transient and gets an extra injection member that the factory
            // builds from ISettingsToolbarViewModel, tying the view to that view model type.
            _container.RegisterType<SettingsToolbarView>(new TransientLifetimeManager(), _injectionMemberFactory.CreateForDataContext(typeof(ISettingsToolbarViewModel)));
            // The shell and its view model are single shared instances, so the same shell view
            // model is returned each time it is resolved.
            _container.RegisterType<ISettingsShell, SettingsShell>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ISettingsShellViewModel, SettingsShellViewModel>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IPreferencesViewModel, PreferencesViewModel>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IAboutViewModel, AboutViewModel>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ISettingsNavigationViewModel, SettingsNavigationViewModel>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IClientLanguageUtilities, ClientLanguageUtilities>(new TransientLifetimeManager());
            // These views are container-controlled, so a region showing them reuses one instance
            // rather than building a new view each time.
            _container.RegisterView<object, PreferencesView, IPreferencesViewModel>(new ContainerControlledLifetimeManager(), _injectionMemberFactory);
            _container.RegisterView<object, AboutView, IAboutViewModel>(new ContainerControlledLifetimeManager(), _injectionMemberFactory);
            _container.RegisterView<object, SettingsNavigationView, ISettingsNavigationViewModel>(new ContainerControlledLifetimeManager(), _injectionMemberFactory);

            // Runs after all the container registrations above, so each view type added to a
            // region can already be resolved with its view model.
            RegisterViews();
			RegisterLanguagePreferenceSettingPage();
            RegisterWindowPreferenceSettingPage();
            RegisterAmbientPreferencesPage();
        }

        /// <summary>
        /// Registers the language page: a transient view model and view, then the view in the
        /// preferences region. Although registered first, its sort hint "500" places it after the
        /// window page ("100") and the ambient page ("200").
        /// </summary>
        private void RegisterLanguagePreferenceSettingPage()
        {
            _container.RegisterType<ILanguagePreferencesViewModel, LanguagePreferencesViewModel>(new TransientLifetimeManager());
            _container.RegisterView<object, LanguagePreferencesView, ILanguagePreferencesViewModel>(new TransientLifetimeManager(), _injectionMemberFactory);
            _regionManager.RegisterViewWithRegion(SettingsRegionNames.PreferencesRegion, typeof(LanguagePreferencesView));
        }

        /// <summary>
        /// Registers the ambient page the same way; its sort hint "200" puts it second in the
        /// preferences region.
        /// </summary>
        private void RegisterAmbientPreferencesPage()
        {
            _container.RegisterType<IAmbientPreferencesViewModel, AmbientPreferencesViewModel>(new TransientLifetimeManager());
            _container.RegisterView<object, AmbientPreferencesView, IAmbientPreferencesViewModel>(new TransientLifetimeManager(), _injectionMemberFactory);
            _regionManager.RegisterViewWithRegion(SettingsRegionNames.PreferencesRegion, typeof(AmbientPreferencesView));
        }

        /// <summary>
        /// Registers the window page; with sort hint "100" it sorts first in the preferences
        /// region.
        /// </summary>
        private void RegisterWindowPreferenceSettingPage()
        {
            _container.RegisterType<IShellPreferencesViewModel, ShellPreferencesViewModel>(new TransientLifetimeManager());
            _container.RegisterView<object, ShellPreferencesView, IShellPreferencesViewModel>(new TransientLifetimeManager(), _injectionMemberFactory);
            _regionManager.RegisterViewWithRegion(SettingsRegionNames.PreferencesRegion, typeof(ShellPreferencesView));
        }

        /// <summary>
        /// The content region gets both the preferences and about views, and the navigation view
        /// goes to the settings navigation region. The toolbar view goes to the application-wide
        /// toolbar region named in the shared RegionNames.
        /// </summary>
        private void RegisterViews()
        {
            _regionManager.RegisterViewWithRegion(SettingsRegionNames.ContentRegion, typeof(PreferencesView));
            _regionManager.RegisterViewWithRegion(SettingsRegionNames.ContentRegion, typeof(AboutView));
            _regionManager.RegisterViewWithRegion(SettingsRegionNames.NavigationRegion, typeof(SettingsNavigationView));
            _regionManager.RegisterViewWithRegion(RegionNames.ToolBarRegion, typeof(SettingsToolbarView));
        }
    }
}
