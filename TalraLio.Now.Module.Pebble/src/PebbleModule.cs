/*
 * Sets up the pebble module: registers its services in the Unity container, creates one pebble
 * window view model and one pebble window, shows the window, and adds a preferences view to the
 * settings region. Initialize runs these steps in order. The view model is resolved before the
 * window is registered, and a default window position is registered before the view model
 * initialises and the window is shown. After that, the module listens for window state changes on
 * the UI thread and sets the pebble's visibility from the new state and the view model's login
 * flag, saving window settings each time.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Security.Policy;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using TalraLio.Client.API.Model;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using Unity;
using Unity.Lifetime;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Factories;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Unity;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Infrastructure.Commands;
using TalraLio.Now.Infrastructure.Events;
using TalraLio.Now.Infrastructure.Interfaces;
using TalraLio.Now.Module.Pebble.Helper;
using TalraLio.Now.Module.Pebble.Interfaces;
using TalraLio.Now.Module.Pebble.View;
using TalraLio.Now.Module.Pebble.View.Settings;
using TalraLio.Now.Module.Pebble.ViewModel;
using TalraLio.Now.Module.Pebble.ViewModel.Settings;
using TalraLio.NetCommon;
using System.Resources;
using TalraLio.Client.Infrastructure;

namespace TalraLio.Now.Module.Pebble
{
    /// <summary>
    /// Prism loads this module under the given name and initialises it only after the two named
    /// modules it depends on.
    /// </summary>
    [Module(ModuleName = "PebbleModule")]
    [ModuleDependency("TasksModule")]
    [ModuleDependency("SettingsModule")]
    public class PebbleModule : IModule
    {
        private readonly IUnityContainer _unityContainer;
        /// <summary>
        /// Both are set once in Initialize and kept for the module's lifetime; WindowStateChanged
        /// reads and updates the view model through this field.
        /// </summary>
        private IPebbleWindow _pebbleWindow;
        private IPebbleWindowViewModel _pebbleWindowViewModel;
        private readonly IInjectionMemberFactory _injectionMemberFactory;
        private readonly IEventAggregator _eventAggregator;
        private readonly IThreadOptionProvider _threadOptionProvider;
        IUISettingsHelper _uiSettingsHelper;
        private readonly IScreenCalculator _screenCalculator;
        private readonly IRegionManager _regionManager;

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "We are injecting the loaders to the module.")]
        public PebbleModule(IUnityContainer unityContainer, IInjectionMemberFactory injectionMemberFactory, IEventAggregator eventAggregator, IThreadOptionProvider threadOptionProvider, IUISettingsHelper uiSettingsHelper, IScreenCalculator screenCalculator, IRegionManager regionManager)
        {
            // The constructor only stores dependencies; all registration, resolution and window
            // creation waits for Initialize.
            _unityContainer = unityContainer;
            _injectionMemberFactory = injectionMemberFactory;
            _eventAggregator = eventAggregator;
            _threadOptionProvider = threadOptionProvider;
            _uiSettingsHelper = uiSettingsHelper;
            _screenCalculator = screenCalculator;
            _regionManager = regionManager;
        }

        public void Initialize()
        {
            // The file wrapper and validator use a container-controlled lifetime, so every
            // resolution shares a single instance.
            _unityContainer.RegisterType<IFileInfoWrapper, FileInfoWrapper>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<IFileValidator, FileValidator>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<IPebbleWindowViewModel, PebbleWindowViewModel>(new TransientLifetimeManager());
            _unityContainer.RegisterType<IGlobalCloseCommandProxy, GlobalClientCommandsProxy>(new TransientLifetimeManager());
            // The view model is resolved once and then registered as an instance, so every later
            // resolution of IPebbleWindowViewModel returns this same object instead of a new
            // transient one.
            _pebbleWindowViewModel = _unityContainer.Resolve<IPebbleWindowViewModel>();
            _unityContainer.RegisterInstance(typeof(IPebbleWindowViewModel), _pebbleWindowViewModel);
            
            // The factory builds an injection member that targets the window's DataContext, typed
            // as IPebbleWindowViewModel; the window registration below uses it.
            var pebbleWindowViewModelInjectionMember = _injectionMemberFactory.CreateForDataContext(typeof(IPebbleWindowViewModel));
            
            _unityContainer.RegisterType<IPebbleWindow, PebbleWindow>(new TransientLifetimeManager(), pebbleWindowViewModelInjectionMember);
            _pebbleWindow = _unityContainer.Resolve<IPebbleWindow>();
            
            // The true argument keeps a strong reference to the handler, so the subscription stays
            // alive without the module holding the returned token.
            _eventAggregator.GetEvent<WindowStateChangedEvent>().Subscribe(WindowStateChanged, _threadOptionProvider.UserInterface, true);

            // This runs before Initialise and Show, so the default position is already registered
            // when they run.
            SetPebbleDefaultPosition();

            _pebbleWindowViewModel.Initialise();
            _pebbleWindow.Show();
            RegisterViews();
        }

        /// <summary>
        /// The default X is the right-centre X minus the size of the Large pebble definition, and
        /// the default Y is 50 above centre. For example, a point of (1920, 540) with a Large size
        /// of 200 gives (1720, 490). First throws if no Large definition exists.
        /// </summary>
        private void SetPebbleDefaultPosition()
        {
            System.Drawing.Point screenToDisplayAt = _screenCalculator.CalculateRightCentreOfPrimaryScreen();

            _uiSettingsHelper.RegisterDefaultSettings(
                PelriRo.WindowPositioning.NowPebble,
                new UISettingDefaultBehaviour
                {
                    AlwaysOnTop = true,
                    DefaultX = screenToDisplayAt.X - 
                               PebbleSizes.PebbleSizeDefinitions.First(p => p.WindowSize == WindowSize.Large).Size,
                    DefaultY = screenToDisplayAt.Y - 50,
                    WindowSize = WindowSize.Large,
                    Maximized = false
                });
        }

        /// <summary>
        /// If the user is not logged in, or the state is Minimized, the pebble is hidden. Maximized
        /// shows it, and Normal toggles the current visibility.
        /// </summary>
        private void WindowStateChanged(WindowState state)
        {
            Visibility visibility = Visibility.Hidden;

            if (_pebbleWindowViewModel.IsLoggedIn)
            {
                if ((state == WindowState.Maximized) ||
                    (state == WindowState.Normal))
                {
                    if (state == WindowState.Normal)
                    {
                        // Any value other than Visible, such as Collapsed, becomes Visible here.
                        visibility = (_pebbleWindowViewModel.CurrentPebbleVisibility == Visibility.Visible) ? Visibility.Hidden : Visibility.Visible;
                    }
                    else
                    {
                        visibility = Visibility.Visible;
                    }
                }
            }
            _pebbleWindowViewModel.CurrentPebbleVisibility = visibility;
            // Settings are saved on every state change, including the cases that force Hidden.
            _pebbleWindowViewModel.SaveWindowSettings();
        }

        /// <summary>
        /// Prism's RegisterViewWithRegion creates the view when the preferences region is created,
        /// using the transient view model registered just before.
        /// </summary>
        private void RegisterViews()
        {
            _unityContainer.RegisterType<IOptionsPreferencesViewModel, OptionsPreferencesViewModel>(new TransientLifetimeManager());
            _unityContainer.RegisterView<object, OptionsPreferencesView, IOptionsPreferencesViewModel>(new TransientLifetimeManager());
            _regionManager.RegisterViewWithRegion(SettingsRegionNames.PreferencesRegion, typeof(OptionsPreferencesView));
        }
    }
}
