/*
 * Text field whose value is confirmed through a separate search view model. Launching search shows
 * the search panel for the typed text, and a picked result sets the text and the filter key.
 * Fields can be chained: a child takes a parent through ParentFilterFormField and listens to the
 * parent's UpdateChildFields. The child is cleared and disabled when the parent starts a new
 * search, and it passes the parent's GetKeyForFilter value as its search parameter.
 * _hasValidSelection records whether the text was confirmed, and Validate turns its absence into a
 * mandatory-field error.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
using TalraLio.Client.Common.UI.UserSearch.Interfaces;
using TalraLio.Client.Forms.Interfaces;

using Microsoft.Practices.Prism.Commands;
using FormsResources = TalraLio.Client.Forms.Properties.Resources;
using ValidatorResources = TalraLio.Client.Common.Infrastructure.Properties.Resources;

namespace TalraLio.Client.Forms.ViewModels
{
    public class SearchableFieldViewModel : FieldViewModelBase<string>, IFormTemplateAware
    {
        private readonly ISearchViewModel _searchViewModel;
        private Visibility _searchVisibility;
        private string _currentValue;
        private bool _searchBoxActive;
        private ICommand _startSearchCommand;
        private string _parentSearchFilterKey;
        /// <summary>
        /// _hasBeenEdited, _hasExistingValue and _isDirty each let Validate report a missing
        /// selection; any one of them is enough.
        /// </summary>
        private bool _hasBeenEdited;
        private bool _hasExistingValue;
        private bool _isDirty;
        private int _searchZIndex;
        private IFormField _parentFilterFormField;
        /// <summary>
        /// True only while LoadFieldData runs, so the CurrentValue setter does not clear the stored
        /// parent id during loading.
        /// </summary>
        private bool _isLoadingFieldData;
        /// <summary>
        /// Set by a picked result or a successful ValidateData check. Cleared whenever a search
        /// starts or defaults are applied.
        /// </summary>
        private bool _hasValidSelection;

        public int SearchZIndex
        {
            get => _searchZIndex;
            set
            {
                _searchZIndex = value;
                OnPropertyChanged(() => SearchZIndex);
            }
        }

        public SearchableFieldViewModel(IDataProvider dataProvider, ISearchViewModel searchViewModel)
            : base(dataProvider)
        {
            // Both search callbacks are attached here, once for the life of the field.
            _searchViewModel = searchViewModel ?? throw new ArgumentNullException(nameof(searchViewModel));
            searchViewModel.CloseSearchCallback += CloseSearchCallback;
            SearchViewModel.SelectedCallBack += SearchItemSelected;
            _searchVisibility = Visibility.Hidden;
            // Starts enabled; assigning a parent immediately turns this off until the parent has a
            // value.
            SearchBoxActive = true;
            _isDirty = false;
        }

        public ISearchViewModel SearchViewModel => _searchViewModel;

        public IFormField ParentFilterFormField
        {
            get => _parentFilterFormField;

            set
            {
                _parentFilterFormField = value;
                if (_parentFilterFormField != null)
                {
                    // The parent calls back with true when it gets text or a pick, and with false
                    // when a new search starts on it.
                    _parentFilterFormField.UpdateChildFields += Revalidate;
                }

                // A newly linked child starts cleared and disabled until the parent reports a
                // value.
                Revalidate(false);
            }
        }

        private void Revalidate(bool isValid)
        {
            if (isValid)
            {
                SearchBoxActive = true;
            }
            else
            {
                SearchBoxActive = false;
                SearchVisibility = Visibility.Hidden;
                // Clearing sets _isDirty through the setter, so the next line resets it and a
                // cleared child does not count as touched.
                CurrentValue = string.Empty;
                _isDirty = false;
            }
        }

        public EventHandler SearchStarted { get; set; }

        public EventHandler<FormFieldOption> SearchUpdated { get; set; }

        protected void CloseSearchCallback(FormFieldOption selectedSearchModel)
        {
            // Passes the chosen option, or null when the panel is only being closed, to listeners
            // before hiding the panel.
            SearchUpdated?.Invoke(this, selectedSearchModel);
            SearchVisibility = Visibility.Hidden;
        }

        public Visibility SearchVisibility
        {
            get { return _searchVisibility; }
            set
            {
                _searchVisibility = value;
                OnPropertyChanged(() => SearchVisibility);
            }
        }

        public ICommand LaunchSearchCommand
        {
            get
            {
                // Created on first use with CanLaunchSearch as its guard; SearchBoxActive
                // re-queries that guard through RaiseCanExecuteChanged.
                return _startSearchCommand ??
                (_startSearchCommand = new DelegateCommand(CommandLaunchSearch, CanLaunchSearch));
            }
        }

        private bool CanLaunchSearch()
        {
            return SearchBoxActive;
        }

        public bool SearchBoxActive
        {
            // Read-only fields always report active, which also keeps the command enabled and
            // Validate's check in effect for them.
            get { return IsReadOnly || _searchBoxActive; }
            set
            {
                _searchBoxActive = value;
                OnPropertyChanged(() => SearchBoxActive);
                (_startSearchCommand as DelegateCommand)?.RaiseCanExecuteChanged();
            }
        }

        public override string CurrentValue
        {
            get { return _currentValue; }
            set
            {
                // Only a real change marks the field dirty and raises events; setting the same
                // text does nothing.
                if (_currentValue != value)
                {
                    _currentValue = value;
                    _isDirty = true;
                    OnPropertyChanged(() => CurrentValue);
                    OnPropertyValueChanged(CustomProfilingFieldName, CustomProfilingFieldValue, Id);

                    // Keep the name and its id in sync; one is never used without the other
                    if (!_isLoadingFieldData)
                    {
                        // Typing over a parent name drops its stored id, because the id belonged
                        // to the previously picked entry; SearchItemSelected writes the new id
                        // afterwards.
                        if (CustomProfilingFieldName == "profiling_parentname")
                        {
                            OnPropertyValueChanged("profiling_parent_id", string.Empty, Id);
                        }
                    }

                    // Any edit clears the previous error. Non-blank text enables child fields,
                    // while blank text leaves them as they are.
                    Error = string.Empty;
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        UpdateChildFields?.Invoke(true);
                    }
                }
            }
        }

        private void CommandLaunchSearch()
        {
            // Starting a search counts as an edit and withdraws validity, so a required field is
            // flagged until a result is picked.
            _hasBeenEdited = true;
            _hasValidSelection = false;
            // Disables and clears child fields, since their filter depended on this field's
            // previous value.
            UpdateChildFields?.Invoke(false);
            if (!string.IsNullOrWhiteSpace(CurrentValue))
            {
                // Tells the search panel which field it is serving before it is shown.
                _searchViewModel.ControlIndex = ControlIndex;
                SearchVisibility = Visibility.Visible;
                // The parent's filter key is passed along with the term, so a child's search is
                // limited by its parent's selection.
                _searchViewModel.UpdateSearchTerm(CurrentValue, GetSearchParameter());
            }
            else
            {
                // Blank text hides the panel instead of searching, but SearchStarted still fires.
                SearchVisibility = Visibility.Hidden;
            }

            SearchStarted?.Invoke(this, null);
        }

        public override string CustomProfilingFieldValue => CurrentValue;
        public override bool IsDirty => _isDirty;
        /// <summary>
        /// This field never holds pending changes; edits apply straight to CurrentValue.
        /// </summary>
        public override bool HasPendingChange => false;
        public override void AcceptPendingChanges()
        {
            _isDirty = false;
        }

        public override void LoadFieldData()
        {
            _isLoadingFieldData = true;
            _hasBeenEdited = false;
            _hasValidSelection = false;

            // The setter marks the field dirty and fires profiling updates; _isDirty is reset at
            // the end of loading.
            CurrentValue = GetInitialValue() ?? string.Empty;

            if (!string.IsNullOrWhiteSpace(CurrentValue))
            {
                // Nothing in this class resets this flag, so once a stored value was seen,
                // Validate keeps checking the field even after it is cleared.
                _hasExistingValue = true;
            }

            if (CustomProfilingFieldName == "profiling_parentname")
            {
                // A parent name field reloads its stored id as the filter key its children search
                // with.
                _parentSearchFilterKey = GetInitialValue("profiling_parent_id");
                if (!string.IsNullOrWhiteSpace(CurrentValue))
                {
                    // A loaded parent name counts as valid only if the search source still finds
                    // it.
                    _hasValidSelection = SearchViewModel.ValidateData(CurrentValue, null, string.Empty);
                }
            }
            else if (CustomProfilingFieldName == "profiling_childname")
            {
                if (!string.IsNullOrWhiteSpace(CurrentValue))
                {
                    // A child is checked against the parent's SourceId and key when the parent has
                    // a key, and unfiltered otherwise.
                    _hasValidSelection = ParentFilterFormField != null && ParentFilterFormField.GetKeyForFilter() != null ?
                        SearchViewModel.ValidateData(CurrentValue, ParentFilterFormField.SourceId, ParentFilterFormField.GetKeyForFilter()) :
                        SearchViewModel.ValidateData(CurrentValue, null, string.Empty);

                }
            }

            _isDirty = false;
            SearchVisibility = Visibility.Hidden;
            _isLoadingFieldData = false;
        }

        public override void SetDefaultIfNecessary(bool forceUpdate = false)
        {
            _hasBeenEdited = false;
            _hasValidSelection = false;
            // The default is filled only when no value was ever loaded, meaning CurrentValue is
            // null, or when the caller forces it. An empty string counts as loaded.
            if ((CurrentValue == null || forceUpdate) && !string.IsNullOrEmpty(DefaultValue))
            {
                CurrentValue = DefaultValue;
            }

            _isDirty = false;
            SearchVisibility = Visibility.Hidden;
        }

        public void ValidateOnFormTemplateApplied(bool isBlankFormTemplate)
        {
            // A blank template has nothing to check against.
            if (isBlankFormTemplate)
            {
                return;
            }

            var message = string.Empty;

            if (string.IsNullOrWhiteSpace(CurrentValue))
            {
                return;
            }

            if (ParentFilterFormField != null)
            {
                // Throws InvalidCastException if the parent is not a SearchableFieldViewModel.
                var searchTemplateFormField = (SearchableFieldViewModel)ParentFilterFormField;
                if (!SearchViewModel.ValidateData(CurrentValue, searchTemplateFormField.SourceId, searchTemplateFormField.GetKeyForFilter()))
                {
                    message = ValidatorResources.MatterNumberDoesNotExists;
                    _hasValidSelection = false;

                    // When the parent has no SourceId, the failure is shown on the parent as well.
                    if (searchTemplateFormField.SourceId == null || searchTemplateFormField.SourceId == Guid.Empty)
                    {
                        searchTemplateFormField.Error = ValidatorResources.MatterNumberDoesNotExists;
                    }
                }
            }
            else
            {
                if (!SearchViewModel.ValidateData(CurrentValue, null, string.Empty))
                {
                    message = ValidatorResources.ClientNumberDoesNotExists;
                    _hasValidSelection = false;
                }
            }

            Error = message;

            // A passing child also clears any error left on its parent.
            if (message == string.Empty && ParentFilterFormField != null)
            {
                ((SearchableFieldViewModel)ParentFilterFormField).Error = string.Empty;
            }

            // This runs after both branches and marks the selection valid only when the check
            // passed.
            _hasValidSelection = message == string.Empty;
        }

        public override void Update(Guid userId)
        {
        }

        public override void Clear()
        {
            CurrentValue = string.Empty;
            _isDirty = false;
        }
        public override void Revalidate()
        {
            // An empty field is marked edited so a required check fails, and re-raising
            // CurrentValue makes the view query it again.
            if (string.IsNullOrEmpty(CurrentValue))
            {
                _hasBeenEdited = true;
            }

            OnPropertyChanged(() => CurrentValue);
        }

        public override string GetKeyForFilter()
        {
            // Holds the client id of the last pick, or the id loaded for a parent name field;
            // children pass it to their searches.
            return _parentSearchFilterKey;
        }

        public void SetKeyForFilter(string parentSearchFilterKey)
        {
            _parentSearchFilterKey = parentSearchFilterKey;
        }

        public virtual void SearchItemSelected(ClientSearchFieldOption formFieldOption)
        {
            if (formFieldOption != null)
            {
                // Validity is marked before the text is set, and the text is set before the id is
                // reported. For a parent name field, the setter first resets the parent id to
                // empty, and the id written below then replaces it.
                _hasValidSelection = true;
                UpdateChildFields?.Invoke(true);
                CurrentValue = formFieldOption.DisplayName;
                _parentSearchFilterKey = formFieldOption.ClientId;

                if (CustomProfilingFieldName == "profiling_parentname")
                {
                    OnPropertyValueChanged("profiling_parent_id", formFieldOption.ClientId, Id);
                }

                if (CustomProfilingFieldName == "profiling_childname")
                {
                    OnPropertyValueChanged("profiling_child_id", formFieldOption.ClientId, Id);
                }
            }
        }

        public override string Validate(string propertyName)
        {
            // For example, a required field loaded empty and left alone stays quiet. After
            // searching "Acme" without picking, _hasBeenEdited is true and _hasValidSelection
            // false, so the mandatory message is returned.
            if (IsEnabled && SearchBoxActive &&
                (_hasExistingValue || _hasBeenEdited || _isDirty) &&
                IsRequired && !_hasValidSelection)
            {
                Error = FormsResources.Thisfieldismandatory;
                return Error;
            }

            return string.Empty;
        }

        protected virtual object GetSearchParameter()
        {
            // Fields without a parent search without a filter.
            return ParentFilterFormField != null ? ParentFilterFormField.GetKeyForFilter() : string.Empty;
        }
    }
}
