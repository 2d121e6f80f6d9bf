/*
 * Searchable field holding a chosen user's name for form templates, with TaskType passed as the
 * search parameter. Selecting a result stores the name and remembers it, and losing focus restores
 * the remembered name. Pressing Enter on a blank field forgets the remembered name and raises
 * ResetOtherFields.
 */
using System;
using System.Windows.Input;
using TalraLio.Client.Common.Infrastructure.Extensions;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Presentation;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using TalraLio.Client.Common.UI.UserSearch.Interfaces;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Properties;
using TalraLio.NetCommon;

namespace TalraLio.Client.Forms.ViewModels
{
    public class UserFormTemplatesFieldViewModel : SearchableFieldViewModel, IUserFormField
    {
        public TaskType? TaskType { get; set; }
        public EventHandler ResetOtherFields { get; set; }

        public UserFormTemplatesFieldViewModel(ISearchViewModel userSearchViewModel)
            : base(null, userSearchViewModel)
        {
        }

        public override string GetKeyForFilter()
        {
            return "";
        }

        public void Close()
        {
            CloseSearchCallback(null);
        }

        public override void SearchItemSelected(ClientSearchFieldOption userSearchModel)
        {
            // A null option casts to null and is ignored, but an option of any other type makes
            // this cast throw InvalidCastException.
            var model = (UserSearchFieldOption)userSearchModel;
            if (userSearchModel != null)
            {
                CurrentValue = model.GetName();
                _lastSelectedUserName = CurrentValue;
            }
        }

        private ICommand _enterCommand;
        public ICommand EnterCommand
        {
            // The command reports that it cannot execute while the field holds non-blank text.
            get { return _enterCommand ?? (_enterCommand = new DelegateCommand(CommandResetFields, CanClearFieldOnEnterCommand)); }
        }

        private bool CanClearFieldOnEnterCommand() => string.IsNullOrWhiteSpace(CurrentValue);

        private void CommandResetFields()
        {
            _lastSelectedUserName = string.Empty;
            // Passes null event arguments, and nothing is raised when no handler is set.
            ResetOtherFields?.Invoke(this, null);
        }

        private ICommand _lostFocusCommand;
        public ICommand LostFocusCommand
        {
            get
            {
                return _lostFocusCommand ??
                       (_lostFocusCommand = new DelegateCommand(SetSelectedUserName, CanSetLastSelectedUser));
            }
        }

        private bool CanSetLastSelectedUser()
        {
            // Requires an assigned Id; with Guid.Empty the lost-focus restore is disabled.
            return Id != Guid.Empty;
        }

        private void SetSelectedUserName()
        {
            // Text that was typed but not picked from the search is replaced by the last selected
            // name, or by empty text after an Enter reset.
            CurrentValue = _lastSelectedUserName;
        }

        private string _lastSelectedUserName;
        protected override object GetSearchParameter()
        {
            return TaskType;
        }
    }
}
