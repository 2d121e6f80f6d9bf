/*
 * Drives the navigation pane of the user edit screen, which has one page: the user relationships
 * view in the edit-user content region. Navigation goes through the Prism region manager, either
 * from NavigateToFirstPage, which also marks that page selected, or from the bound command. The
 * user type and search flag come from the shared user view model, and its SearchableChanged event
 * is passed on as a change of UserSearchEnabled. User update results published on the event
 * aggregator become warning or error notifications.
 */
namespace TalraLio.Client.Module.TaskList.ViewModel
{
    using System;
    using System.Windows.Input;
    using TalraLio.Client.Common.Infrastructure.Interaction;
    using TalraLio.Client.Common.Infrastructure.Presentation;
    using TalraLio.Client.Infrastructure;
    using TalraLio.Client.Infrastructure.Events;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Mvvm;
    using Microsoft.Practices.Prism.PubSubEvents;
    using Microsoft.Practices.Prism.Regions;
    using TalraLio.Client.Module.TaskList.Properties;
    using TalraLio.Client.Module.TaskList.View;

    public class EditUserNavigationViewModel : BindableBase, IEditUserNavigationViewModel
    {
        /// <summary>
        /// The navigation target is a relative URI made from the full type name of the
        /// relationships view, and the region manager looks the view up by that name.
        /// </summary>
        private static readonly Uri UserRelationshipsViewUri = new Uri(typeof(UserRelationshipsView).FullName, UriKind.Relative);

        private readonly IRegionManager _regionManager;
        private readonly IUserViewModel _userViewModel;
        private readonly INotificationDispatcher _notificationDispatcher;

        private ICommand _userRelationshipsNavigateCommand;
        private bool _userRelationshipsSelected;

        public EditUserNavigationViewModel(IRegionManager regionManager, IUserViewModel userViewModel, IEventAggregator eventAggregator, INotificationDispatcher notificationDispatcher)
        {
            _regionManager = regionManager;
            _userViewModel = userViewModel;
            _notificationDispatcher = notificationDispatcher;

            // Without this relay, bindings to UserSearchEnabled would never be told to re-read
            // Searchable.
            _userViewModel.SearchableChanged += () => OnPropertyChanged(nameof(UserSearchEnabled));
            // The relationships view model handles the same event and marks its edits as modified
            // again on failure; this handler only produces the message the user sees.
            eventAggregator.GetEvent<Infrastructure.Events.UserUpdateResultEvent>().Subscribe(OnUserUpdateCompleted);
        }

        /// <summary>
        /// Navigating does not change the selection flag, so it is set here to match the page that
        /// was opened.
        /// </summary>
        public void NavigateToFirstPage()
        {
            NavigateToUserRelationships();
            IsUserRelationshipsSelected = true;
        }

        public bool IsVisible => true;

        public ICommand UserRelationshipsNavigateCommand
        {
            get
            {
                // The command is created on first read and then reused, so every binding shares
                // one instance.
                if (_userRelationshipsNavigateCommand == null)
                {
                    _userRelationshipsNavigateCommand = new DelegateCommand(NavigateToUserRelationships);
                }

                return _userRelationshipsNavigateCommand;
            }
        }

        public int UserType => _userViewModel.UserType;

        public bool UserSearchEnabled => _userViewModel.Searchable;

        /// <summary>
        /// The setter notifies even when the value is unchanged, and it also refreshes UserType so
        /// that bindings which depend on the user type update with the selection.
        /// </summary>
        public bool IsUserRelationshipsSelected
        {
            get { return _userRelationshipsSelected; }
            set
            {
                _userRelationshipsSelected = value;
                OnPropertyChanged(() => IsUserRelationshipsSelected);
                OnPropertyChanged(() => UserType);
            }
        }

        private void NavigateToUserRelationships()
        {
            // The completion callback is empty, so a failed navigation is neither reported nor
            // retried.
            _regionManager.RequestNavigate(EditUserRegionNames.ContentRegion, UserRelationshipsViewUri, result => { });
        }

        private void OnUserUpdateCompleted(UserUpdateResultEventArgs args)
        {
            // A successful update produces no notification.
            if (args.ErrorCode != Core.ErrorCode.Success)
            {
                string messageDetail;
                var isWarning = false;
                switch (args.ErrorCode)
                {
                    case Core.ErrorCode.Offline:
                        messageDetail = Resources.EditUserSaveOffline;
                        isWarning = true;
                        break;
                    case Core.ErrorCode.InsufficientPermissionsForOperation:
                        messageDetail = Resources.EditUserNotAuthorised;
                        break;
                    case Core.ErrorCode.NoDataRowsFound:
                        messageDetail = Resources.UserDoesNotExist;
                        break;
                    default:
                        messageDetail = Resources.EditUserGeneralError;
                        break;
                }

                if (isWarning)
                {
                    _notificationDispatcher.SendWarningNotification(Resources.TalraLioHub, Resources.EditUserFailedCaption, messageDetail);
                    return;
                }

                _notificationDispatcher.SendErrorNotification(Resources.TalraLioHub, Resources.EditUserFailedCaption, messageDetail);
            }
        }
    }
}
