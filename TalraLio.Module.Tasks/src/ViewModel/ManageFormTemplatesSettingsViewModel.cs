/*
 * View model for a settings page that lists the form templates of one chosen user and work type,
 * lets rows be marked for deletion, and deletes the marked ones on save. Choosing an author in
 * UserField or a work type in WorkTypeField leads to GetFormTemplateDataAsync. That method queries
 * through GetFormTemplateInfo off the UI thread, then rebuilds the observable row list on the
 * dispatcher. Save checks the connection, then whether rights were withdrawn, then asks for
 * confirmation before the controller deletes the rows and the list is reloaded. Rights and
 * connection events update this state until SettingsClosed detaches them, and authors are fixed to
 * themselves with the user field hidden.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Commands;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.ViewModel;
using TalraLio.Client.Forms.Factory.Interfaces;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Module.Tasks.Interfaces;
using TalraLio.Module.Tasks.Properties;
using TalraLio.Module.Tasks.Search;
using TalraLio.NetCommon;
using TalraLio.Rest.Client.Tasks.Queries;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Module.Tasks.ViewModel
{
	public sealed class ManageFormTemplatesSettingsViewModel : SettingsViewModelBase, IManageFormTemplatesSettingsViewModel, ISettingsContentViewModel, INavigationAware
	{
		private readonly ISession _session;

		/// <summary>
		/// The backing field is an ObservableCollection, which implements IReadOnlyCollection, so
		/// the cast returns the same instance and bindings still get its change notifications.
		/// </summary>
		public IReadOnlyCollection<FormTemplateSettingsRow> FormTemplates => _formTemplates as IReadOnlyCollection<FormTemplateSettingsRow>;

		public IMultipleChoiceFormField<WorkTypeFormFieldOption> WorkTypeField
		{
			get;
		}

		public IUserFormField UserField
		{
			get;
		}

		private readonly IInteractionRequestService _interactionRequestService;

		private readonly ICurrentUserManager _currentUserManager;

		private readonly IFormTemplateController _formTemplateController;

		private readonly IApplicationWrapper _applicationWrapper;

		private readonly IFormTemplateSearchPredicateBuilder<FilteredQueryParameters> _formTemplateSearchBuilder;

		private readonly ICollection<FormTemplateSettingsRow> _formTemplates;

		private string _errorMessage;

		private readonly IUserRightService _rightsService;
		private bool _isDisconnected;
		private readonly ILoggerService _loggerService;
		/// <summary>
		/// Set by the first OnNavigatedTo so the initial load runs once; later navigations return
		/// early and keep the current rows.
		/// </summary>
		private bool _isNavigationToFirstTime;
		private DelegateCommand<Guid?> _deleteCommand;

		/// <summary>
		/// The result of the on-behalf rights check at the last look; ValidateRightChanged compares
		/// it with a fresh check to detect a withdrawal.
		/// </summary>
		private bool _canSearchAllUsers;

		/// <summary>
		/// Blocks a second rights-withdrawn notification while one is still waiting on the
		/// dispatcher; cleared by that callback, RefreshPage and OnAuthorSearchUpdated.
		/// </summary>
		private bool _isValidationInProgress;

		/// <summary>
		/// Every message set elsewhere is a prompt to pick a user or work type; only setting
		/// string.Empty hides it.
		/// </summary>
		public bool IsError => ErrorMessage != string.Empty;

		public string ErrorMessage
		{
			get
			{
				return _errorMessage;
			}
			private set
			{
				_errorMessage = value;
				OnPropertyChanged(() => ErrorMessage);
				// IsError is derived from ErrorMessage, so it is raised here too.
				OnPropertyChanged(() => IsError);
			}
		}

		public bool IsDisconnected
		{
			get
			{
				return _isDisconnected;
			}
			private set
			{
				_isDisconnected = value;
				OnPropertyChanged(() => IsDisconnected);
			}
		}

		public event EventHandler OnSearchUpdated;

		public ICommand DeleteCommand
		{
			get
			{
				// Created on first access and reused; the parameter is the Id of the row whose
				// deletion mark is toggled.
				return _deleteCommand ?? (_deleteCommand = new DelegateCommand<Guid?>(OnToggleDeletion));
			}
		}

		public async void OnNavigatedTo(NavigationContext navigationContext)
		{
			if (_isNavigationToFirstTime)
			{
				return;
			}

			_isNavigationToFirstTime = true;
			await GetFormTemplateDataAsync();
		}

		public void OnNavigatedFrom(NavigationContext navigationContext)
		{
		}

		/// <summary>
		/// Returning true lets the region reuse this instance for every navigation, which the
		/// first-time flag depends on.
		/// </summary>
		public bool IsNavigationTarget(NavigationContext navigationContext)
		{
			return true;
		}

		public ManageFormTemplatesSettingsViewModel(IEventAggregator eventAggregator,
													ISession session,
													IInteractionRequestService interactionRequestService,
													IFormFieldFactory formFieldFactory,
													ICurrentUserManager currentUserManager,
													IFormTemplateController formTemplateController,
													IApplicationWrapper applicationWrapper,
													IFormTemplateSearchPredicateBuilder<FilteredQueryParameters> formTemplateSearchBuilder) : base(eventAggregator)
		{
			_session = session;
			_interactionRequestService = interactionRequestService;
			_currentUserManager = currentUserManager;
			_formTemplateController = formTemplateController;
			_applicationWrapper = applicationWrapper;
			_formTemplateSearchBuilder = formTemplateSearchBuilder;
			_formTemplates = new ObservableCollection<FormTemplateSettingsRow>();
			UserField = formFieldFactory.UserFormTemplatesField;
			UserField.TaskType = TaskType.FormTemplates;
			UserField.ResetOtherFields += OnResetOtherFields;
			UserField.SearchUpdated += OnAuthorSearchUpdated;
			UserField.ControlIndex = 0;

			WorkTypeField = formFieldFactory.FormTemplatesSettingsWorkTypeFormField;
			WorkTypeField.SelectedItemUpdated += OnWorkTypeFieldSelectedItemUpdated;
			WorkTypeField.FieldOptionsUpdated += OnWorkTypeFieldOptionsUpdated;

			_rightsService = session.GetService<IUserRightService>();
			_rightsService.RightsModified += RightsServiceOnRightsModified;

			WorkTypeField.FieldName = Resources.SelectWorkType;
			WorkTypeField.IsSorted = true;
			WorkTypeField.ControlIndex = 1;

			// Must follow the WorkTypeField assignment, because for authors SetUser calls
			// WorkTypeField.Update.
			SetUser();
			ConfigureGlobalCommands();

			// Taken once at construction (the session reports Active once it is up). Later changes come through ConnectionStatusChanged.
			_isDisconnected = session.SessionInfo.State is not (Client.API.Comms.Session.States.State.Connected or Client.API.Comms.Session.States.State.Active);
			session.ConnectionStatusChanged += Session_ConnectionStatusChanged;
			_loggerService = session.GetService<ILoggerService>();

			Modified = false;

			// Same rights check that ValidateRightChanged repeats, taken here as the starting
			// value.
			_canSearchAllUsers = _rightsService.UserHasSubsetOfRights(new[]
			{
				PelriRo.UserRights.CreateNowTaskOnBehalfOfAllUsers, PelriRo.UserRights.ImportVoiceTasksOnBehalfOfAnyUser
			});
		}

		private void OnToggleDeletion(Guid? formTemplateId)
		{
			if (formTemplateId == null)
			{
				return;
			}

			// Single throws if no row, or more than one, has the Id. Modified is recomputed over
			// all rows, so marking A and B and then unmarking A leaves it true, while unmarking
			// both makes it false.
			FormTemplates.Single(t => t.FormTemplate.Id == formTemplateId.Value).ToggleDeletion();
			Modified = FormTemplates.Any(x => x.IsDeleted);
		}

		/// <summary>
		/// With nothing modified the method leaves StopWindowClosure alone; each other path
		/// (offline, rights withdrawn, confirmed or declined) sets it, so the window stays open.
		/// </summary>
		protected override async void Save(SaveSettingsEventArgs args)
		{
			if (IsDisconnected)
			{
				ShowOfflineNotification(args);
				return;
			}

			if (ValidateRightChanged())
			{
				args.StopWindowClosure = true;
				return;
			}

			if (Modified)
			{
				var confirmed = Confirm();

				if (confirmed)
				{
					args.StopWindowClosure = true;
					await TryDeleteFormTemplatesAsync(args);
				}
				else
				{
					args.StopWindowClosure = true;
				}
			}
		}

		private void ShowOfflineNotification(SaveSettingsEventArgs args)
		{
			var notification = new DetailedNotification()
			{
				MessageType = MessageType.Error,
				Title = Resources.AppTitle,
				Caption = Resources.ErrorCaptionOffline,
				Content = Resources.FormTemplatesCannotbeDeletedDuetoOffline,
			};

			_interactionRequestService.RaiseNotificationInteraction(NotificationRequest, notification);
			args.StopWindowClosure = true;
			return;
		}

		/// <summary>
		/// Marked Ids go to the controller in one call, and Modified is cleared only when that call
		/// returns without throwing. ApiException is caught before the general handler so it gets
		/// its server message.
		/// </summary>
		private async Task TryDeleteFormTemplatesAsync(SaveSettingsEventArgs args)
		{
			try
			{
				var formTemplateIdsForDeletion = FormTemplates.Where(x => x.IsDeleted).Select(x => x.FormTemplate.Id).ToList();
				await _formTemplateController.DeleteFormTemplates(formTemplateIdsForDeletion);
				Modified = false;
			}
			catch (ApiException apiException)
			{
				HandleApiException(apiException, args);
			}
			catch (Exception)
			{
				ShowGenericErrorNotification(args);
			}

			// StopWindowClosure is set before the delete starts, so the window stays open and the
			// list is reloaded after the delete. The reload clears all deletion marks.
			await GetFormTemplateDataAsync();
		}

		private void HandleApiException(ApiException ex, SaveSettingsEventArgs args)
		{
			var notification = new DetailedNotification()
			{
				MessageType = MessageType.Error,
				Title = Resources.AppTitle,
				Caption = Resources.FormTemplateContent,
				Content = ex.Message,
			};

			_interactionRequestService.RaiseNotificationInteraction(NotificationRequest, notification);
			args.StopWindowClosure = true;

			// Marks the page offline so the next Save shows the offline notice; a later Connected
			// status clears it through Session_ConnectionStatusChanged.
			if (ex.ErrorCode == Core.ErrorCode.NetworkError)
			{
				IsDisconnected = true;
			}
		}

		private void ShowGenericErrorNotification(SaveSettingsEventArgs args)
		{
			var notification = new DetailedNotification()
			{
				MessageType = MessageType.Error,
				Title = Resources.AppTitle,
				Caption = Resources.FormTemplateContent,
				Content = Resources.UnableToDeleteFormTemplate,
			};

			_interactionRequestService.RaiseNotificationInteraction(NotificationRequest, notification);
			args.StopWindowClosure = true;
		}

		private bool Confirm()
		{
			var notification = new DetailedConfirmation()
			{
				MessageType = MessageType.Error,
				Title = Resources.AppTitle,
				Caption = Resources.DeleteFormTemplateConfirmationContent,
				Content = Resources.DeleteFormTemplateConfirmationTitle,
			};

			// The result is whatever the callback has set when RaiseConfirmationInteraction
			// returns; if it has not run by then, true is returned.
			bool confirmed = true;

			_interactionRequestService.RaiseConfirmationInteraction(
				ConfirmationRequest,
				notification,
				x => { confirmed = x.Confirmed; });

			return confirmed;
		}

		protected override void SettingsClosed()
		{
			UnsubscribeEvents();
		}

		private void UnsubscribeEvents()
		{
			if (_rightsService != null)
			{
				_rightsService.RightsModified -= RightsServiceOnRightsModified;
			}
			if (_session != null)
			{
				_session.ConnectionStatusChanged -= Session_ConnectionStatusChanged;
			}
		}

		/// <summary>
		/// Gives an empty list when the user lacks EnableFormTemplate, when no work type with a
		/// form is selected, or when the user Id is Guid.Empty. Query errors are logged and also
		/// give the empty list, so callers never see the exception.
		/// </summary>
		private async Task<IEnumerable<FormTemplateRef>> GetFormTemplateInfo()
		{
			IEnumerable<FormTemplateRef> formTemplateRefs = new List<FormTemplateRef>();
			if (!_rightsService.UserHasRight(PelriRo.UserRights.EnableFormTemplate))
			{
				return formTemplateRefs;
			}

			try
			{
				var workTypeOption = WorkTypeField?.SelectedItem;

				if (workTypeOption == null ||
					workTypeOption.Id == Guid.Empty ||
					workTypeOption.FormId == null ||
					workTypeOption.FormId == Guid.Empty ||
					UserField.Id == Guid.Empty)
				{
					return formTemplateRefs;
				}

				var queryParamteres = _formTemplateSearchBuilder.Build(UserField.Id, workTypeOption.Id, workTypeOption.FormId.Value);
				formTemplateRefs = await _formTemplateController.GetFormTemplateInfo(
					queryParamteres, UserField.Id, workTypeOption.Id, workTypeOption.FormId.Value);
			}
			catch (Exception ex)
			{
				_loggerService.Error("Error has occurred: " + Environment.NewLine + ex.Message);
			}

			return formTemplateRefs;
		}

		/// <summary>
		/// UserRole is tested as a bit set, so any role that includes the Author bit counts.
		/// </summary>
		private bool UserIsAuthor => (_session.SessionInfo.UserInfo.UserRole & UserRole.Author) != 0;

		/// <summary>
		/// Save stays active only while EnableFormTemplate is held. Authors skip the on-behalf
		/// check because SetUser fixes them to themselves.
		/// </summary>
		private void RightsServiceOnRightsModified(object sender)
		{
			((DelegateCommand<SaveSettingsEventArgs>)SaveCommand).IsActive = _rightsService.UserHasRight(PelriRo.UserRights.EnableFormTemplate);
			if (!UserIsAuthor)
			{
				ValidateRightChanged();
			}
		}

		/// <summary>
		/// Returns true only when the rights were held at the last check, are gone now, and no
		/// notice is pending. _canSearchAllUsers is updated on every call, so a withdrawal is
		/// reported once: true then false returns true, and a following false then false returns
		/// false.
		/// </summary>
		private bool ValidateRightChanged()
		{
			DetailedNotification notification;
			bool rightChanged = false;
			var canSearchOtherUser = _rightsService.UserHasSubsetOfRights(new[]
			{
				PelriRo.UserRights.CreateNowTaskOnBehalfOfAllUsers, PelriRo.UserRights.ImportVoiceTasksOnBehalfOfAnyUser
			});

			if (_canSearchAllUsers && !canSearchOtherUser && !_isValidationInProgress)
			{
				_isValidationInProgress = true;
				notification = new DetailedNotification()
				{
					MessageType = MessageType.Error,
					Title = Resources.AppTitle,
					Caption = Resources.FormTemplateContent,
					Content = Resources.RightChangedWarningContent,
				};

				_applicationWrapper.TryBeginInvoke(() =>
				{
					// Skips if the flag was cleared before this callback ran, for example by
					// OnAuthorSearchUpdated.
					if (!_isValidationInProgress)
					{
						return;
					}

					_isValidationInProgress = false;
					_interactionRequestService.RaiseNotificationInteraction(NotificationRequest, notification);
					RefreshPage();
				});

				rightChanged = true;
			}

			_canSearchAllUsers = canSearchOtherUser;
			return rightChanged;
		}

		/// <summary>
		/// Clears the user text and reruns its search, so a user picked while the rights were held
		/// is dropped.
		/// </summary>
		private void RefreshPage()
		{
			UserField.CurrentValue = string.Empty;
			UserField.LaunchSearchCommand?.Execute(null);
			_isValidationInProgress = false;
		}

		/// <summary>
		/// Anything other than a UserSearchFieldOption sets the Id to Guid.Empty, so the work type
		/// options are refreshed for no user and the reload returns an empty list.
		/// </summary>
		private async void OnAuthorSearchUpdated(object sender, FormFieldOption formFieldOption)
		{
			ResetOtherFields();
			var author = formFieldOption as UserSearchFieldOption;

			if (author == null)
			{
				ErrorMessage = Resources.FormTemplateSettingsSelectUserAndWorkType;
				UserField.Id = Guid.Empty;
			}
			else
			{
				ErrorMessage = Resources.FormTemplateSettingsSelectWorkType;
				UserField.Id = author.Id;
			}

			WorkTypeField.Update(UserField.Id);		
			await GetFormTemplateDataAsync();
			_isValidationInProgress = false;
		}

		/// <summary>
		/// The work type stays disabled and unselected, and rows and deletion marks are discarded,
		/// until options for the new user arrive.
		/// </summary>
		private void ResetOtherFields()
		{
			WorkTypeField.SelectedItem = null;
			WorkTypeField.IsEnabled = false;
			ErrorMessage = Resources.FormTemplateSettingsSelectUserAndWorkType;
			_formTemplates.Clear();
			Modified = false;
		}

		private void OnResetOtherFields(object sender, EventArgs e)
		{
			ResetOtherFields();
		}

		/// <summary>
		/// Authors get the first work type selected whenever the options change, while others must
		/// pick one. An empty list leaves no selection.
		/// </summary>
		private void OnWorkTypeFieldOptionsUpdated(IMultipleChoiceFormField multipleChoiceFormField)
		{
			if (!UserIsAuthor)
			{
				return;
			}

			WorkTypeField.SelectedItem = WorkTypeField.Items.FirstOrDefault();
		}

		private async void OnWorkTypeFieldSelectedItemUpdated(FormFieldOption formFieldOption)
		{
			if (formFieldOption == null)
			{
				ErrorMessage = Resources.FormTemplateSettingsSelectWorkType;
				return;
			}

			ErrorMessage = string.Empty;
			await GetFormTemplateDataAsync();
		}

		/// <summary>
		/// Registering with the shared composite commands lets the settings window's Save and Close
		/// buttons reach this page.
		/// </summary>
		private void ConfigureGlobalCommands()
		{
			GlobalSettingsCommands.SaveCommand.RegisterCommand(SaveCommand);
			GlobalSettingsCommands.CloseCommand.RegisterCommand(CloseCommand);
		}

		private void Session_ConnectionStatusChanged(object sender, ConnectionStatusChangedArgs args)
		{
			// Any status other than Disconnected counts as connected.
			SetIsDisconnectedStatus(args.ConnectionStatus == Client.API.ConnectionStatus.Disconnected);
		}

		/// <summary>
		/// Reconnecting reloads the list, and disconnecting keeps the rows already shown.
		/// </summary>
		private async Task SetIsDisconnectedStatus(bool isDisconnected)
		{
			IsDisconnected = isDisconnected;
			if (!isDisconnected)
			{
				await GetFormTemplateDataAsync();
			}
		}

		/// <summary>
		/// For authors the user field is hidden and fixed to the current user, and work type
		/// options load at once. Others are prompted to choose a user first.
		/// </summary>
		private void SetUser()
		{
			if (UserIsAuthor)
			{
				UserField.IsEnabled = false;
				UserField.SearchBoxActive = false;
				UserField.Visible = false;
				UserField.CurrentValue = _currentUserManager.CurrentUser.DisplayName;
				UserField.Id = _currentUserManager.CurrentUser.UserGuid;
				WorkTypeField.Update(UserField.Id);
				ErrorMessage = Resources.FormTemplateSettingsSelectWorkType;
				return;
			}

			ErrorMessage = Resources.FormTemplateSettingsSelectUserAndWorkType;
		}

		/// <summary>
		/// The query runs on the thread pool, and the collection is rebuilt through TryBeginInvoke
		/// on the UI thread. Each row's PropertyChanged re-raises FormTemplates, so toggling a
		/// deletion mark refreshes bindings. Modified is reset because the new rows carry no marks,
		/// and OnSearchUpdated fires only after the refill.
		/// </summary>
		private async Task GetFormTemplateDataAsync()
		{
			var templates = await Task.Run(() => GetFormTemplateInfo());

			_applicationWrapper.TryBeginInvoke(() =>
			{
				_formTemplates.Clear();

				if (templates != null)
				{
					foreach (var template in templates)
					{
						var row = new FormTemplateSettingsRow(template);
						row.PropertyChanged += (sender, args) => OnPropertyChanged(() => FormTemplates);
						_formTemplates.Add(row);
					}
				}

				Modified = false;
				OnSearchUpdated?.Invoke(this, EventArgs.Empty);
			});
		}
	}
}
