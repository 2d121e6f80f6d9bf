/*
 * Sends the settings content region to the notification settings view through the Prism region
 * manager. This happens either when the bound command runs or when NavigateToFirstPage is called.
 * NavigateToFirstPage also marks the notification entry as selected after requesting navigation,
 * and raises the change so a bound selector can highlight it.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
	public class NotificationSettingsNavigationViewModel : BindableBase, INotificationSettingsNavigationViewModel
	{
		private readonly IRegionManager _regionManager;

		private ICommand _notificationNavigateCommand;

		private bool _isNotificationsSelected;
		/// <summary>
		/// The view is addressed by its full type name as a relative URI, so renaming or moving the
		/// view class changes the navigation target.
		/// </summary>
		private static readonly Uri NotificationSettingsViewUri = new Uri(typeof(View.NotificationSettingsView).FullName, UriKind.Relative);

		public NotificationSettingsNavigationViewModel(IRegionManager regionManager)
		{
			_regionManager = regionManager;
		}

		public void NavigateToFirstPage()
		{
			NavigateToNotificationSettings();
			IsNotificationsSelected = true;
		}

		public bool IsNotificationsSelected
		{
			get { return _isNotificationsSelected; }
			set
			{
				_isNotificationsSelected = value;
				OnPropertyChanged(() => IsNotificationsSelected);
			}
		}

		public ICommand NotificationNavigationCommand
		{
			get
			{
				return _notificationNavigateCommand ?? (_notificationNavigateCommand = new DelegateCommand(NavigateToNotificationSettings));
			}
		}

		public bool IsVisible
		{
			get { return true; }
		}

		private void NavigateToNotificationSettings()
		{
			_regionManager.RequestNavigate(TalraLio.Client.Common.Infrastructure.SettingsRegionNames.ContentRegion, NotificationSettingsViewUri, NavigationComplete);
		}

		private void NavigationComplete(NavigationResult result)
		{
			// no actions needed
		}
	}
}
