/*
 * View model for a dialog that lets the user search for and pick another user, and reports the
 * choice through ImportUserSearchClosingEvent. The search field is created lazily from the
 * factory, using a data provider built on the session. The field's SearchStarted and SearchUpdated
 * events disable or enable the submit command. Submitting marks the dialog as submitting and asks
 * it to close. The closing command then publishes the chosen user Id, or null when the dialog
 * closes without a submit.
 */
using System;
using System.Windows.Input;
using TalraLio.Client.API;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Forms.DataProviders;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Infrastructure.Helpers;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Recorder.ViewModel
{
    public class ImportUserSearchViewModel : BindableBase, IImportUserSearchViewModel, ICloseable
    {
        /// <summary>
        /// Starts as an empty handler, so raising the event needs no subscriber.
        /// </summary>
        public event Action RequestClose = () => { };

        private readonly ISession _session;
        private readonly IUserSearchFactory _userSearchFactory;
        private readonly IEventAggregator _eventAggregator;
        private IUserFormField _userSearch;
        private ICommand _submitTaskCommand;
        private ICommand _closingCommand;
        private bool _canSubmit;
        private bool _isSubmitting;

        public ImportUserSearchViewModel(ISession session, 
            IUserSearchFactory userSearchFactory,
            IEventAggregator eventAggregator)
        {
            _session = session;
            _userSearchFactory = userSearchFactory;
            _eventAggregator = eventAggregator;

            // Reading UserSearch here creates the field, so both handlers are attached before any
            // search runs.
            UserSearch.SearchUpdated += OnUserSearchUpdated;
            UserSearch.SearchStarted += OnUserSearchStarted;
        }

        public ICommand SubmitCommand
        {
            // Submit is enabled only while _canSubmit is true, which is after a search result has
            // been chosen and before a new search starts.
            get { return _submitTaskCommand ?? (_submitTaskCommand = new DelegateCommand(OnSubmitCommand, () => _canSubmit)); }
        }

        public ICommand ClosingCommand
        {
            get { return _closingCommand ?? (_closingCommand = new DelegateCommand(OnClosing)); }
        }

        private void OnSubmitCommand()
        {
            _isSubmitting = true;
            RequestClose?.Invoke();
        }

        private void OnClosing()
        {
            // Only OnSubmitCommand sets _isSubmitting, so closing the dialog any other way
            // publishes a null Id.
            if (_isSubmitting)
            {
                _eventAggregator.GetEvent<ImportUserSearchClosingEvent>().Publish(new ImportUserSearchClosingEventArgs {SelectedUserId = UserSearch.Id });
            }
            else
            {
                _eventAggregator.GetEvent<ImportUserSearchClosingEvent>().Publish(new ImportUserSearchClosingEventArgs { SelectedUserId = null });
            }
        }

        public IUserFormField UserSearch
        {
            get
            {
                if (_userSearch == null)
                {
                    var importUserSearchDataProvider = new VoiceImportBehalfOfUserDataProviderStrategy(_session);
                    _userSearch = _userSearchFactory.CreateUserSearchField(importUserSearchDataProvider);
                }

                return _userSearch;
            }
        }

        private void OnUserSearchStarted(object sender, System.EventArgs e)
        {
            // A new search clears the previous choice and disables submit until a result is
            // picked.
            UserSearch.Id = Guid.Empty;
            _canSubmit = false;
            ((DelegateCommand)SubmitCommand).RaiseCanExecuteChanged();
        }

        private void OnUserSearchUpdated(object sender, FormFieldOption selectedItem)
        {
            // The cast throws InvalidCastException if the field reports an option of another type.
            var selectedOption = (UserSearchFieldOption)selectedItem;
            UserSearch.Id = selectedOption.Id;
            _canSubmit = true;
            ((DelegateCommand)SubmitCommand).RaiseCanExecuteChanged();
        }
    }
}
