/*
 * Backs the right side of the task grid toolbar: whether the alerts button and the works-for
 * editor show, the pending alerts badge text, and a command that opens the alerts folder.
 * Visibility is computed on each read from the current user's type flags, user rights and the
 * healthcare toggle. The handlers therefore only announce changes and recompute the badge. Login,
 * rights changes, healthcare toggles, and alerts folder updates or deletions all end in a refresh;
 * an added alerts folder only invalidates the current user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.NetCommon;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Infrastructure.Events;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
	public class TaskGridToolbarRightViewModel : BindableBase, ITaskGridToolbarRightViewModel
	{
		private readonly IUserRightService _userRightService;
		private readonly IFolderService _folderService;
		private readonly IEventAggregator _eventAggregator;
		private readonly ICurrentUserManager _currentUserManager;

		private ICommand _alertCommand;

		/// <summary>
		/// An empty string means no badge is shown; it is also the value when alerts are hidden or
		/// nothing is pending.
		/// </summary>
		private string _alertCount = String.Empty;
		private bool _isHealthcareChecked;

		public TaskGridToolbarRightViewModel(ISession session, IEventAggregator eventAggregator, ICurrentUserManager currentUserManager, IUserRelationshipEditorViewModel userRelationshipEditorViewModel)
		{
			_eventAggregator = eventAggregator;
			_currentUserManager = currentUserManager;
			UserRelationshipEditor = userRelationshipEditorViewModel;

			_userRightService = session.GetService<IUserRightService>();
			_folderService = session.GetService<IFolderService>();

			SubscribeToEvents();
		}

		private void SubscribeToEvents()
		{
			_eventAggregator.GetEvent<LoggedInEvent>().Subscribe(OnLoggedIn);
			_eventAggregator.GetEvent<HealthcareEvent>().Subscribe(OnHealthcareToggled);
			_userRightService.RightsModified += UserRightService_RightsModified;
			_folderService.FoldersUpdated += FolderServiceOnFolderUpdated;
			_folderService.FoldersDeleted += FolderServiceOnFoldersDeleted;
			_folderService.FoldersAdded += FolderServiceOnFoldersAdded;
		}

		/// <summary>
		/// A rights change can alter both visibility answers, so both are announced; the badge is
		/// not recomputed here.
		/// </summary>
		private void UserRightService_RightsModified(object sender)
		{
			OnPropertyChanged(()=>AlertsVisible);
			OnPropertyChanged(() => WorksForVisible);
		}

		private void OnLoggedIn(LoggedInEventArgs obj)
		{
			OnPropertyChanged(() => AlertsVisible);
			OnPropertyChanged(() => WorksForVisible);
			UpdateAlertsCount();
		}

		private void FolderServiceOnFolderUpdated(object sender, IList<Folder> folders, Guid updateId)
		{
			if (folders.FirstOrDefault(x => x.Id == WellKnownGuids.AlertsFolder) != null)
			{
				UpdateAlertsCount();
			}
		}

		private void FolderServiceOnFoldersAdded(object sender, IList<Folder> folders, Guid updateId)
		{
			if (folders.FirstOrDefault(x => x.Id == WellKnownGuids.AlertsFolder) != null)
			{
				_currentUserManager.InvalidateCurrentUser();
			}
		}

		private void FolderServiceOnFoldersDeleted(object sender, IList<Guid> folders, Guid updateId)
		{
			if (folders.Contains(WellKnownGuids.AlertsFolder))
			{
				_currentUserManager.InvalidateCurrentUser();
				UpdateAlertsCount();
			}
		}

		private void OnHealthcareToggled(HealthcareToggleEventArgs args)
		{
			// While healthcare is toggled on, AlertsVisible is false, so the following count
			// update clears the badge.
			_isHealthcareChecked = args.ToggledOn;
			OnPropertyChanged(() => AlertsVisible);
			UpdateAlertsCount();
		}

		private void UpdateAlertsCount()
		{
			if (AlertsVisible)
			{
				var counts = _folderService.GetFolderCounts(WellKnownGuids.AlertsFolder);
				// For example, 3 pending alerts give "3", while 0 gives an empty string rather
				// than "0".
				AlertsCount = counts.Pending.Count > 0 ? counts.Pending.Count.ToString() : String.Empty;
			}
			else
			{
				AlertsCount = String.Empty;
			}
		}

		public bool AlertsVisible
		{
			get
			{
				User currentUser;
				try
				{
					// An exception from reading the current user hides the button, as does a null
					// user below.
					currentUser = _currentUserManager.CurrentUser;
				}
				catch
				{
					return false;
				}

				if (currentUser != null)
				{
					// Requires the Alerter flag bit and the healthcare toggle to be off.
					return ((UserType)currentUser.Type & UserType.Alerter) == UserType.Alerter && !_isHealthcareChecked;
				}
				return false;
			}
		}


		public string AlertsCount
		{
			get { return _alertCount; }
			private set
			{
				_alertCount = value;
				OnPropertyChanged(()=>AlertsCount);
			}
		}

		public IUserRelationshipEditorViewModel UserRelationshipEditor { get; private set; }

		public ICommand AlertCommand
		{
			get
			{
				// Created once on first read; the click parameter is passed but not used.
				return _alertCommand ?? (_alertCommand = new DelegateCommand<object>(NavigateToAlertsFolder));
			}
		}


		public bool WorksForVisible
		{
		    get
		    {
				if (_currentUserManager.CurrentUser == null)
				{
					return false;
				}
				
		        try
		        {
					// Visible when the user type has the WorkerCreator or Alerter flag and the
					// user holds the works-for management right; any exception yields false.
					return (((UserType)_currentUserManager.CurrentUser.Type & UserType.WorkerCreator) == UserType.WorkerCreator || ((UserType)_currentUserManager.CurrentUser.Type & UserType.Alerter) == UserType.Alerter) && _userRightService.UserHasRight(PelriRo.UserRights.EnableWorksForManagement);
				}
		        catch
		        {
		            return false;
		        }
		    }
		}

		private void NavigateToAlertsFolder(object clickedObject)
		{
			// Search is switched off before the alerts folder selection is published.
			_eventAggregator.GetEvent<SearchToggleEvent>().Publish(new SearchToggleEventArgs(false));
			_eventAggregator.GetEvent<FolderSelectEvent>().Publish(WellKnownGuids.AlertsFolder);
		}
	}
}
