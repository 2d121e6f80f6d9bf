/*
 * Edits how the user is notified about tasks and alerts: it loads the ordered priority list and
 * the locally stored preferences, exposes them as bindable selections, and writes them back on
 * Save. Every selection setter raises a change and sets Modified only when the value actually
 * differs. LoadSettings goes through those setters, so the constructor clears Modified afterwards.
 * The instance registers its Save and Close commands with the global settings commands. It also
 * listens for the alerts folder being added or deleted, so that IsAlertsAvailable is re-evaluated
 * against the current user.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.ViewModel;
using TalraLio.Client.Module.TaskList.Constants;
using TalraLio.Client.Module.TaskList.Helpers;
using System.Collections.ObjectModel;
using System.Linq;
using TalraLio.Client.Common.Infrastructure.Commands;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.NetCommon;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
	public class NotificationSettingsViewModel : SettingsViewModelBase, INotificationSettingsViewModel
	{
		private readonly ICurrentUserManager _currentUserManager;
		private readonly IPriorityService _priorityService;
		private readonly IUserSettingsService _userSettingsService;
		private readonly IFolderService _folderService;
		private ObservableCollection<Priority> _priorities;
		private Priority _selectedTaskNotificationPriority;
		private Priority _selectedAlertPriority;
		private UserNotificationPreference _selectedNotificationSetting;
		private UserNotificationPreference _selectedAlertsSetting;
		private bool _showNotificationsOnTop;

		public NotificationSettingsViewModel(ISession session, ICurrentUserManager currentUserManager,
			IEventAggregator eventAggregator) : base(eventAggregator)
		{
			this._currentUserManager = currentUserManager;

			_priorityService = session.GetService<IPriorityService>();
			_userSettingsService = session.GetService<IUserSettingsService>();
			_folderService = session.GetService<IFolderService>();
			_folderService.FoldersDeleted += FolderServiceOnFoldersDeleted;
			_folderService.FoldersAdded += FolderServiceOnFoldersAdded;
			// Order matters: Initialise loads priorities before settings because LoadSettings
			// looks priorities up in that list. Modified is reset last, since loading passes
			// through setters that set it to true.
			Initialise();
			ConfigureGlobalCommands();
			Modified = false;
		}

		private void FolderServiceOnFoldersDeleted(object sender, IList<Guid> folders, Guid updateId)
		{
			// Only deletion of the alerts folder matters here. The current user is invalidated
			// first, then IsAlertsAvailable is announced as changed so bindings re-read the user
			// type.
			if (folders.Contains(WellKnownGuids.AlertsFolder))
			{
				_currentUserManager.InvalidateCurrentUser();
				OnPropertyChanged(() => IsAlertsAvailable);
			}
		}

		private void FolderServiceOnFoldersAdded(object sender, IList<Folder> folders, Guid updateId)
		{
			// Matches when any added folder carries the alerts folder id, and is handled the same
			// way as deletion.
			if (folders.FirstOrDefault(x => x.Id == WellKnownGuids.AlertsFolder) != null)
			{
				_currentUserManager.InvalidateCurrentUser();
				OnPropertyChanged(() => IsAlertsAvailable);
			}
		}

		public ObservableCollection<Priority> Priorities
		{
			get { return _priorities; }
		}

		private void Initialise()
		{
			var priorities = _priorityService.GetAll();

			// When the service returns null, Priorities stays null and LoadSettings is skipped,
			// leaving every selection at its default value.
			if (priorities != null)
			{
				_priorities = new ObservableCollection<Priority>(priorities.OrderBy(x => x.Order));
				LoadSettings();
			}
		}

		private void ConfigureGlobalCommands()
		{
			GlobalSettingsCommands.SaveCommand.RegisterCommand(SaveCommand);
			GlobalSettingsCommands.CloseCommand.RegisterCommand(CloseCommand);
		}

		public Priority SelectedTaskNotificationPriority
		{
			get { return _selectedTaskNotificationPriority; }
			set
			{
				if (_selectedTaskNotificationPriority != value)
				{
					_selectedTaskNotificationPriority = value;
					OnPropertyChanged(() => SelectedTaskNotificationPriority);
					Modified = true;
				}
			}
		}

		public UserNotificationPreference SelectedTaskNotificationSetting
		{
			get { return _selectedNotificationSetting; }
			set
			{
				if (_selectedNotificationSetting != value)
				{
					_selectedNotificationSetting = value;
					OnPropertyChanged(() => SelectedTaskNotificationSetting);
					Modified = true;
				}

			}
		}

		public bool ShowNotificationsOnTop
		{
			get { return _showNotificationsOnTop; }
			set
			{
				if (_showNotificationsOnTop != value)
				{
					_showNotificationsOnTop = value;
					OnPropertyChanged(() => ShowNotificationsOnTop);
					Modified = true;
				}
			}
		}

		public bool IsAlertsAvailable
		{
			get
			{
				try
				{
					// Tests the Alerter flag bit in the user type: a type holding Alerter plus
					// other flags still yields true. Any exception while reading the current user,
					// such as a null user, yields false.
					return ((UserType)_currentUserManager.CurrentUser.Type & UserType.Alerter) == UserType.Alerter;
				}
				catch
				{
					return false;
				}
			}
		}

		public Priority SelectedAlertPriority
		{
			get { return _selectedAlertPriority; }
			set
			{
				if (_selectedAlertPriority != value)
				{
					_selectedAlertPriority = value;
					OnPropertyChanged(() => SelectedAlertPriority);
					Modified = true;
				}
			}
		}

		public UserNotificationPreference SelectedAlertsSetting
		{
			get { return _selectedAlertsSetting; }
			set
			{
				if (_selectedAlertsSetting != value)
				{
					_selectedAlertsSetting = value;
					OnPropertyChanged(() => SelectedAlertsSetting);
					Modified = true;
				}
			}
		}

		/// <summary>
		/// Each priority is written only when its preference is Specified and a priority is
		/// selected; otherwise the stored priority key keeps its previous value. The preference
		/// types and the on-top flag are written every time.
		/// </summary>
		protected override void Save(SaveSettingsEventArgs args)
		{
			// Notifications
			_userSettingsService.SetLocalSetting(UserSettingKeys.NotificationType, (int)SelectedTaskNotificationSetting);
			if (SelectedTaskNotificationSetting == UserNotificationPreference.Specified && _selectedTaskNotificationPriority != null)
			{
				_userSettingsService.SetLocalSetting(UserSettingKeys.NotificationPriority, _selectedTaskNotificationPriority.Id.ToString());
			}


			// Alerts
			_userSettingsService.SetLocalSetting(UserSettingKeys.AlertType, (int)SelectedAlertsSetting);
			if (SelectedAlertsSetting == UserNotificationPreference.Specified && _selectedAlertPriority != null)
			{
				_userSettingsService.SetLocalSetting(UserSettingKeys.AlertPriority, _selectedAlertPriority.Id.ToString());
			}

			_userSettingsService.SetLocalSetting(UserSettingKeys.ShowNotificationsOnTop, ShowNotificationsOnTop);

			Modified = false;
		}

		private void LoadSettings()
		{
			//Notifications
			SelectedTaskNotificationSetting = (UserNotificationPreference)_userSettingsService.GetLocalSetting<int>(UserSettingKeys.NotificationType);
			// For any preference other than Specified, the default priority is preselected, so the
			// priority picker already has a value if the user switches to Specified.
			if (SelectedTaskNotificationSetting == UserNotificationPreference.Specified)
			{
				SelectedTaskNotificationPriority = GetSavedPriority(UserSettingKeys.NotificationPriority);
			}
			else
			{
				SelectedTaskNotificationPriority = _priorities.FirstOrDefault(x => x.IsDefault);
			}

			//Alerts
			SelectedAlertsSetting = (UserNotificationPreference)_userSettingsService.GetLocalSetting<int>(UserSettingKeys.AlertType);
			if (SelectedAlertsSetting == UserNotificationPreference.Specified)
			{
				SelectedAlertPriority = GetSavedPriority(UserSettingKeys.AlertPriority);
			}
			else
			{
				SelectedAlertPriority = _priorities.FirstOrDefault(x => x.IsDefault);
			}

			ShowNotificationsOnTop = _userSettingsService.GetLocalSetting<bool>(UserSettingKeys.ShowNotificationsOnTop);
		}

		/// <summary>
		/// Returns the priority whose id matches the stored string. It falls back to the first
		/// priority flagged IsDefault when the string is null or empty, or when no priority has
		/// that id; if none is flagged default the result is null. Stored text that does not parse
		/// as a Guid makes the Guid constructor throw.
		/// </summary>
		private Priority GetSavedPriority(string settingKey)
		{
			Priority defaultPriority = _priorities.FirstOrDefault(x => x.IsDefault);

			string priorityValue = _userSettingsService.GetLocalSetting<string>(settingKey);

			if (!String.IsNullOrEmpty(priorityValue))
			{
				var priorityId = new Guid(priorityValue);
				return _priorities.FirstOrDefault(x => x.Id == priorityId) ??
							   _priorities.FirstOrDefault(x => x.IsDefault);
			}
			return defaultPriority;
		}
	}
}
