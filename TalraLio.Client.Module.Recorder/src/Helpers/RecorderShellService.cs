/*
 * Creates and shows the recorder shell window for a task and keeps it so callers can check
 * visibility, activate it, set its window state, close the recorder or read its task. Show
 * resolves a new view model and shell from Unity, gives the shell the region manager, initialises
 * the view model before the window appears and then publishes RecorderOpenedEvent.
 * RecorderClosedEvent clears and removes the shell region and drops both references, so the other
 * members do nothing or return false or null until the next Show.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.UI.Interfaces;
using TalraLio.Client.Infrastructure;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Models;
using TalraLio.Client.Module.Recorder.Constants;
using TalraLio.Client.Module.Recorder.Interfaces;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using Unity;
using Unity.Resolution;
using System.Linq;
using System.Windows;

namespace TalraLio.Client.Module.Recorder.Helpers
{
	internal class RecorderShellService : IRecorderShellService
	{
		private readonly IUnityContainer _unityContainer;
		private readonly IRegionManager _regionManager;
		private readonly IEventAggregator _eventAggregator;
		private readonly IRegionManagerWrapper _regionManagerWrapper;
		private readonly IUserSettingsService _userSettingsService;
		private IRecorderShell _shell;
		private IRecorderShellViewModel _shellViewModel;

		public RecorderShellService(IUnityContainer unityContainer, IRegionManager regionManager, IEventAggregator eventAggregator, IRegionManagerWrapper regionManagerWrapper)
		{
			_unityContainer = unityContainer;
			_regionManager = regionManager;
			_eventAggregator = eventAggregator;
			_regionManagerWrapper = regionManagerWrapper;
			// The user settings service is resolved once, through the session taken from the
			// container.
			_userSettingsService = _unityContainer.Resolve<ISession>().GetService<IUserSettingsService>();

			_eventAggregator.GetEvent<RecorderClosedEvent>().Subscribe(RecorderClosed);
		}

		private void RecorderClosed(RecorderClosedEventArgs recorderClosedEventArgs)
		{
			ClearAndRemoveShellRegion();
			_shellViewModel = null;
			// Dropping both references ends the shell's lifetime here; the next Show resolves new
			// instances.
			_shell = null;
		}

		private void ClearAndRemoveShellRegion()
		{
			var region = _regionManager.Regions[RecorderRegionNames.RecorderShellRegion];
			if (region != null)
			{
				var activeViews = region.ActiveViews;
				if (activeViews != null)
				{
					var activeView = activeViews.First();
					region.Remove(activeView);
					_regionManagerWrapper.SetRegionManager((IDependencyObject)activeView, _regionManager);
				}
				_regionManager.Regions.Remove(RecorderRegionNames.RecorderShellRegion);
			}
		}

		public void Show(ITaskViewModel task)
		{
			_shellViewModel = _unityContainer.Resolve<IRecorderShellViewModel>();
			// The dependency override makes the shell receive the exact view model instance
			// resolved above rather than a second one.
			_shell = _unityContainer.Resolve<IRecorderShell>(new DependencyOverride<IRecorderShellViewModel>(_shellViewModel));

			// This is here to set the RegionManager so the ContentControl in the Shell will have a RegionManager that it can use.
			_regionManagerWrapper.SetRegionManager(_shell, _regionManager);

			// The task is set before UpdateContextView and before the window is shown.
			_shellViewModel.Initialise(task);
			_shellViewModel.UpdateContextView();

			_shell.Show();
			_shell.Activate();
			// Device detection, the recorder launcher, the top bar and split panel listen for this.
			_eventAggregator.GetEvent<RecorderOpenedEvent>().Publish(new RecorderOpenedEventArgs(true));
			// Setting Topmost true and then false brings the window to the front once without
			// keeping it above other windows.
			if (_userSettingsService.GetLocalSetting<bool>(UserSettingKeys.OpenRecorderOnTop))
			{
				_shellViewModel.Topmost = true;
				_shellViewModel.Topmost = false;
			}
		}

		public bool IsShellVisible()
		{
			// False before the first Show and after the recorder has closed.
			return _shell != null && _shell.IsVisible;
		}

		public void Activate()
		{
			_shell?.Activate();
		}

		public void SetWindowState(WindowState windowState)
		{
			if (_shell != null)
			{
				_shell.WindowState = windowState;
			}
		}

		public void CloseRecorder(bool saveChanges = true)
		{
			_shellViewModel?.CloseRecorder(saveChanges);
		}

		public ITaskViewModel Task
		{
			get { return _shellViewModel?.Task; }
		}
	}
}
