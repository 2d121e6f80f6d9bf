/*
 * Keeps a recorder launcher running only when the device setting read under NewFromDevice is on
 * and the user holds the FileNew right, and turns each launch request from it into a new voice
 * task. Login, rights changes, saved settings and saved device detection recheck that condition
 * through one update path, which creates, reconfigures or tears down the launcher. Opening or
 * closing the recorder or a voice task, and feature-disable events, only stop or start the current
 * launcher, so they do nothing while none exists. The cached right flag is state shared by every
 * eligibility check.
 */
using System;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Infrastructure;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Infrastructure.Interfaces;
using TalraLio.Client.Module.Recorder.Interfaces;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.Devices.Events;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using ClientFeatures = TalraLio.Client.Common.Infrastructure.Events.DisableFeatureFlags;

namespace TalraLio.Client.Module.Recorder.Helpers
{
	public class RecorderLauncherManager : IRecorderLauncherManager
	{
		#region Private members

		private const string NewFromDeviceSettingsKey = @"NewFromDevice";
		/// <summary>
		/// Null until login or an update finds the recorder can be launched, and set back to null
		/// on uninitialise, which is why start and stop use null-conditional calls.
		/// </summary>
		private IRecorderLauncher _recorderLauncher;
		private readonly IEventAggregator _eventAggregator;
		private readonly IRecorderLauncherFactory _recorderLauncherFactory;
		private readonly IDeviceSettingsHelper _deviceSettingsHelper;
		private readonly IUserRightService _userRightService;
		private readonly IApplicationDispatcherWrapper _applicationDispatcherWrapper;
		/// <summary>
		/// Cached result of the FileNew right check, refreshed at login and on rights changes, so
		/// CanLaunchRecorder does not query the right service each time.
		/// </summary>
		private bool _userHasRightToLaunchRecorder;

		#endregion Private members

		#region Constructor

		public RecorderLauncherManager(IEventAggregator eventAggregator, IRecorderLauncherFactory recorderLauncherFactory, IThreadOptionProvider threadOptionProvider, IDeviceSettingsHelper deviceSettingsHelper, ISession session, IApplicationDispatcherWrapper applicationDispatcherWrapper)
		{
			_eventAggregator = eventAggregator;
			_recorderLauncherFactory = recorderLauncherFactory;
			_deviceSettingsHelper = deviceSettingsHelper;
			_applicationDispatcherWrapper = applicationDispatcherWrapper;

			_userRightService = session.GetService<IUserRightService>();
			_userRightService.RightsModified += UserRightService_RightsModified;

			// Login, settings and device-detection handlers run on the UI thread; the recorder,
			// shutdown, feature and task handlers run in the background.
			_eventAggregator.GetEvent<LoggedInEvent>().Subscribe(OnLoggedIn, threadOptionProvider.UserInterface);
			_eventAggregator.GetEvent<ShutdownEvent>().Subscribe(OnShutDown, threadOptionProvider.Background);
			_eventAggregator.GetEvent<RecorderOpenedEvent>().Subscribe(args => StopRecorderLauncher(), threadOptionProvider.Background);
			_eventAggregator.GetEvent<RecorderClosedEvent>().Subscribe(args => StartRecorderLauncher(), threadOptionProvider.Background);
			_eventAggregator.GetEvent<SettingsClosedEvent>().Subscribe(OnSettingsClosed, threadOptionProvider.UserInterface);
			_eventAggregator.GetEvent<DisableClientFeatureEvent>().Subscribe(OnDisableFeatureEvent, threadOptionProvider.Background);
			_eventAggregator.GetEvent<DeviceDetectionClosedEvent>().Subscribe(OnDeviceDetectionClosed, threadOptionProvider.UserInterface);

			// The filter lets only voice tasks stop the launcher, and keeping the subscriber alive
			// holds a strong reference to this lambda; the TaskClosedEvent subscription below has
			// no filter, so closing any task calls Start.
			_eventAggregator.GetEvent<TaskOpenedEvent>().Subscribe(args => StopRecorderLauncher(), threadOptionProvider.Background, true, args => args.TaskType == TaskType.Voice);
			_eventAggregator.GetEvent<TaskClosedEvent>().Subscribe(args => StartRecorderLauncher(), threadOptionProvider.Background);
		}

		#endregion Constructor

		#region Methods

		private void OnLoggedIn(LoggedInEventArgs args)
		{
			// The right is cached before CanLaunchRecorder runs, because that check reads the
			// cached flag and not the service.
			_userHasRightToLaunchRecorder = IsRightToCreateVoiceTasksEnabled();

			if (CanLaunchRecorder())
			{
				InitialiseRecorderLauncher();
			}
		}

		private void RecorderLauncherOnLaunchRecorder()
		{
			_eventAggregator.GetEvent<NewTaskEvent>().Publish(new NewTaskEventArgs { TaskType = TaskType.Voice });
		}

		private void OnShutDown(ShutdownEventArgs obj)
		{
			UninitialiseRecorderLauncher();
		}

		private void OnDisableFeatureEvent(DisableClientFeatureEventArgs args)
		{
			// Bit test on the flags: Recorder combined with other features still stops the
			// launcher, and any event without the Recorder bit restarts it.
			if ((args.Features & ClientFeatures.Recorder) == ClientFeatures.Recorder)
			{
				StopRecorderLauncher();
			}
			else
			{
				StartRecorderLauncher();
			}
		}

		private void StopRecorderLauncher()
		{
			_recorderLauncher?.Stop();
		}

		private void StartRecorderLauncher()
		{
			_recorderLauncher?.Start();
		}

		private void OnSettingsClosed(SettingsClosedEventArgs args)
		{
			if (!args.SettingsChanged)
			{
				return;
			}

			UpdateRecorderLauncher();
		}

		private void OnDeviceDetectionClosed(DeviceDetectionClosedEventArgs args)
		{
			if (!args.SaveRequested)
			{
				return;
			}

			UpdateRecorderLauncher();
		}

		/// <summary>
		/// Launchable with no launcher creates one; launchable with one only reapplies
		/// configuration; not launchable uninitialises whatever exists.
		/// </summary>
		private void UpdateRecorderLauncher()
		{
			if (CanLaunchRecorder())
			{
				if (_recorderLauncher == null)
				{
					InitialiseRecorderLauncher();
				}
				else
				{
					_recorderLauncher.UpdateConfiguration();
				}
			}
			else
			{
				UninitialiseRecorderLauncher();
			}
		}

		/// <summary>
		/// The launch handler is attached before Initialise, and UpdateConfiguration follows at
		/// once so a new launcher gets the current settings just as an existing one would in
		/// UpdateRecorderLauncher.
		/// </summary>
		private void InitialiseRecorderLauncher()
		{
			_recorderLauncher = _recorderLauncherFactory.Create();
			_recorderLauncher.LaunchRecorder += RecorderLauncherOnLaunchRecorder;
			_recorderLauncher.Initialise();
			_recorderLauncher.UpdateConfiguration();
		}

		/// <summary>
		/// Clearing the field lets the next update that finds the recorder launchable create a
		/// fresh launcher.
		/// </summary>
		private void UninitialiseRecorderLauncher()
		{
			if (_recorderLauncher != null)
			{
				_recorderLauncher.Uninitialise();
				_recorderLauncher = null;
			}
		}

		private bool CanLaunchRecorder()
		{
			// The device setting defaults to false when it is absent, so both the setting and the
			// cached right must be true.
			return _deviceSettingsHelper.GetDeviceSpecificPropertyValue(NewFromDeviceSettingsKey, false) && _userHasRightToLaunchRecorder;
		}

		private void UserRightService_RightsModified(object sender)
		{
			// Marshals the recheck onto the application dispatcher so the right check and any
			// launcher changes run there.
			_applicationDispatcherWrapper.Invoke(OnRightsUpdated);
		}

		private void OnRightsUpdated()
		{
			var hasRight = IsRightToCreateVoiceTasksEnabled();

			// Only a change in the right triggers an update, so repeated notifications with the
			// same result leave the launcher alone.
			if (_userHasRightToLaunchRecorder != hasRight)
			{
				_userHasRightToLaunchRecorder = hasRight;
				UpdateRecorderLauncher();
			}
		}

		private bool IsRightToCreateVoiceTasksEnabled()
		{
			return _userRightService.UserHasRight(PelriRo.UserRights.FileNew);
		}

		#endregion
	}
}
