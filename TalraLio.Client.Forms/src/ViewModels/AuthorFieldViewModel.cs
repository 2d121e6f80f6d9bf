namespace TalraLio.Client.Forms.ViewModels
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using TalraLio.Client.API.Model;
    using TalraLio.Client.API.Services.Interfaces;
    using TalraLio.Client.Common.Infrastructure;
    using TalraLio.Client.Common.Infrastructure.Extensions;
    using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
    using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
    using TalraLio.Client.Common.Infrastructure.Interfaces;
    using TalraLio.Client.Common.Infrastructure.Presentation;
    using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
    using TalraLio.Client.Common.UI.UserSearch.Interfaces;
    using TalraLio.Client.Forms.Interfaces;
    using TalraLio.NetCommon;

    /// <summary>
    /// Restricted user search field view model
    /// </summary>
    public class AuthorFieldViewModel : SearchableFieldViewModel, IUserFormField
    {
        /// <summary>
        /// The current user manager
        /// </summary>
        private readonly ICurrentUserManager _currentUserManager;

        /// <summary>
        /// The user service
        /// </summary>
        private readonly IUserService _userService;

        /// <summary>
        /// The user
        /// </summary>
        private User? _user;

        /// <summary>
        /// The clear fields on enter command
        /// </summary>
        private ICommand _enterCommand;

        /// <summary>
        /// The set user name on lost focus command
        /// </summary>
        private ICommand _lostFocusCommand;

        /// <summary>
        /// The last selected user name.
        /// </summary>
        private string _lastSelectedUserName;

        /// <summary>
        /// Gets or sets the type of the task.
        /// </summary>
        /// <value>
        /// The type of the task.
        /// </value>
        public TaskType? TaskType { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorFieldViewModel"/> class.
        /// </summary>
        /// <param name="userService">The user service.</param>
        /// <param name="userSearchViewModel">The user search view model.</param>
        /// <param name="currentUserManager">The current user manager.</param>
        /// <exception cref="System.ArgumentNullException">
        /// userService
        /// or
        /// userSearchViewModel
        /// or
        /// currentUserManager
        /// </exception>
        public AuthorFieldViewModel(IUserService userService, ISearchViewModel userSearchViewModel, ICurrentUserManager currentUserManager)
            : base(null, userSearchViewModel)
        {
            // userSearchViewModel has already been handed to the base constructor before this
            // check runs, so the base sees it even when it is null; the throw only stops
            // construction afterwards.
            if (userService == null)
            {
                throw new ArgumentNullException(nameof(userService));
            }

            if (userSearchViewModel == null)
            {
                throw new ArgumentNullException(nameof(userSearchViewModel));
            }

            if (currentUserManager is null)
            {
                throw new ArgumentNullException(nameof(currentUserManager));
            }
            _currentUserManager = currentUserManager;
            _userService = userService;
            // The search box starts hidden; Close decides later whether the author can be searched
            // for or is fixed to the current user.
            SearchVisibility = Visibility.Hidden;
        }

        /// <inheritdoc />
        public override string GetKeyForFilter()
        {
            return string.Empty;
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            // Stays null when the user may search for authors, so the callback then gets no option
            // and the field is left empty for a search.
            UserSearchFieldOption userSearchFieldOption = null;
            if (_user == null)
            {
                // Blocks the calling thread until the current user is fetched, and only on the
                // first Close; later calls reuse the cached user.
                _user = _userService.GetCurrentUserAsync(true).GetAwaiter().GetResult();
            }

            // Users allowed to search for authors get an empty, active search box; everyone else
            // has the author fixed to themselves.
            if (_currentUserManager.UserCanSearchForAuthors)
            {
                this.SearchBoxActive = true;
                this.CurrentValue = string.Empty;
            }
            else
            {
                this.CurrentValue = _user.DisplayName;
                this.SearchBoxActive = false;
                // Builds the option from the cached user so the search view model shows the
                // current user as already chosen.
                userSearchFieldOption = new UserSearchFieldOption
                {
                    Id = _user.UserGuid,
                    Department = _user.DepartmentName,
                    DisplayName = _user.DisplayName,
                    FirstName = _user.FirstName,
                    LastName = _user.LastName,
                    OfficeId = _user.OfficeId
                };
                this.SearchViewModel.SelectedItem = userSearchFieldOption;
            }

            // Called on both branches; the null-forgiving operator only silences the compiler, and
            // the callback does receive null when searching is allowed.
            this.CloseSearchCallback(userSearchFieldOption!);
        }

        /// <inheritdoc />
        public override void SearchItemSelected(ClientSearchFieldOption formFieldOption)
        {
            // The cast runs before the null check; a null input casts to null and is then skipped,
            // but an option of another type throws InvalidCastException.
            UserSearchFieldOption option = (UserSearchFieldOption)formFieldOption;

            if (formFieldOption is not null)
            {
                this.CurrentValue = option.GetName();
                // Remembered so LostFocusCommand can put the chosen name back if the text was
                // edited and focus then left the box.
                this._lastSelectedUserName = this.CurrentValue;
            }
        }

        /// <summary>
        /// Gets the enter command.
        /// </summary>
        /// <value>
        /// The enter command.
        /// </value>
        public ICommand EnterCommand => this._enterCommand ?? (this._enterCommand = new DelegateCommand(this.CommandResetFields, this.CanClearFieldOnEnterCommand));

        /// <summary>
        /// Determines whether this instance [can clear field on enter command].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance [can clear field on enter command]; otherwise, <c>false</c>.
        /// </returns>
        private bool CanClearFieldOnEnterCommand()
        {
            // Enter only resets the other fields when the box is empty or whitespace, so pressing
            // Enter while a name is typed does nothing.
            return string.IsNullOrWhiteSpace(this.CurrentValue);
        }

        /// <summary>
        /// Clears the fields command.
        /// </summary>
        private void CommandResetFields()
        {
            // Forgets the last name too, so a later lost focus restores an empty value instead of
            // the cleared user.
            this._lastSelectedUserName = string.Empty;
            this.ResetOtherFields?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gets the lost focus command.
        /// </summary>
        /// <value>
        /// The lost focus command.
        /// </value>
        public ICommand LostFocusCommand => this._lostFocusCommand ?? (this._lostFocusCommand = new DelegateCommand(this.SetSelectedUserName, this.CanSetLastSelectedUser));

        /// <summary>
        /// Determines whether this instance [can set last selected user].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance [can set last selected user]; otherwise, <c>false</c>.
        /// </returns>
        private bool CanSetLastSelectedUser()
        {
            // Restoring the name is allowed only once Id differs from its default value.
            return this.Id != default;
        }

        /// <summary>
        /// Sets the name of the selected user.
        /// </summary>
        private void SetSelectedUserName()
        {
            this.CurrentValue = this._lastSelectedUserName;
        }

        /// <summary>
        /// Gets the search parameter.
        /// </summary>
        /// <returns>A serialised object as the search parameter</returns>
        protected override object GetSearchParameter()
        {
            // The task type, which may be null, is the search parameter handed to the user search.
            return this.TaskType;
        }

        /// <inheritdoc />
        public void SetFocus()
        {
            // Throws NotImplementedException when called.
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public EventHandler? ResetOtherFields { get; set; }
    }
}
