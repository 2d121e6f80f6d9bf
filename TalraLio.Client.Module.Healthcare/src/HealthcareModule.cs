/*
 * Registers the healthcare services, view models and views in the Unity container when Prism loads
 * this module, then places the toolbar view in the shared toolbar region. Every type mapping uses
 * a transient lifetime, so each resolve yields a new instance; only the UI dispatcher is held as
 * one shared instance. The view registrations precede the region registration so the toolbar can
 * be built with its view model.
 */
using TalraLio.Client.Common.Infrastructure.Factories;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Infrastructure;
using TalraLio.Client.Module.Healthcare.Interfaces;
using TalraLio.Client.Module.Healthcare.View;
using TalraLio.Client.Module.Healthcare.ViewModel;
using Talralio.Client.Module.Healthcare.Helpers;
using Talralio.Client.Module.Healthcare.View;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using System;
using System.Windows;
using System.Windows.Threading;

namespace TalraLio.Client.Module.Healthcare
{
    /// <summary>
    /// The dependency makes Prism initialize TasksModule before this module.
    /// </summary>
    [Module(ModuleName = "HealthcareModule")]
    [ModuleDependency("TasksModule")]
    public class HealthcareModule : IModule
    {
        private readonly IUnityContainer _container;
        private readonly IInjectionMemberFactory _injectionMemberFactory;
        private readonly IRegionViewRegistry _regionViewRegistry;

        public HealthcareModule(IUnityContainer container, IInjectionMemberFactory injectionMemberFactory, IRegionViewRegistry regionViewRegistry)
        {
            _container = container;
            _injectionMemberFactory = injectionMemberFactory ?? throw new ArgumentNullException(nameof(injectionMemberFactory));
            _regionViewRegistry = regionViewRegistry ?? throw new ArgumentNullException(nameof(regionViewRegistry));
        }

        public void Initialize()
        {
            _container.RegisterType<IAmbientEligibilityHelper, AmbientEligibilityHelper>(new TransientLifetimeManager());
            _container.RegisterType<IHealthcareWindowViewModel, HealthcareWindowViewModel>(new TransientLifetimeManager());
            _container.RegisterType<IHealthcareToolbarViewModel, HealthcareToolbarViewModel>(new TransientLifetimeManager());
            _container.RegisterType<IHealthcareFhirPropertiesBuilder, HealthcareFhirPropertiesBuilder>(new TransientLifetimeManager());
            _container.RegisterType<IHealthcareAmbientHandler, HealthcareAmbientHandler>(new TransientLifetimeManager());
            _container.RegisterType<IHealthcareAmbientCortiFormatter, HealthcareAmbientCortiFormatter>(new TransientLifetimeManager());
            _container.RegisterType<IRtfConverter, RtfConverter>(new TransientLifetimeManager());

            // The member built here for the toolbar view model type is attached to the toolbar
            // view registration, so resolving the view also applies it.
            var viewModelInjectionMember = _injectionMemberFactory.CreateForDataContext(typeof(IHealthcareToolbarViewModel));
            _container.RegisterType<HealthcareToolbarView>(new TransientLifetimeManager(), viewModelInjectionMember);
            // Registering the view as object under its full type name lets it be resolved by that
            // name string, as Prism region navigation does.
            _container.RegisterType<object, HealthcareWindowView>(typeof(HealthcareWindowView).FullName, new TransientLifetimeManager(), new InjectionMember[0]);

            // When Application.Current or its dispatcher is null, as outside a running WPF
            // application, no dispatcher is registered here.
            if (Application.Current != null && Application.Current.Dispatcher != null)
                _container.RegisterInstance(typeof(Dispatcher), Application.Current.Dispatcher, new ContainerControlledLifetimeManager());

            this.RegisterViews();
        }

        private void RegisterViews()
        {
            // Prism creates the toolbar view when the region appears, resolving it through the
            // registration made in Initialize.
            _regionViewRegistry.RegisterViewWithRegion(RegionNames.ToolBarRegion, typeof(HealthcareToolbarView));
        }
    }
}
