/*
 * Supports a search-style profiling field in the form designer, holding a single text value and a
 * list of single-item sub-fields. Mouse and selection-button commands tell other designer parts
 * through the event aggregator that this field is selected, and ask them to disable or re-enable
 * section buttons. The CurrentValue setter always marks the field dirty and records whether a
 * non-empty value is present. The load, default and clear paths assign CurrentValue first and then
 * reset the dirty flag, so those resets do not count as edits for Validate.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using TalraLio.Client.Forms.DesignerEvents;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Properties;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Forms.ViewModels.DesignerViewModel
{
    using Common.Infrastructure.Forms;

    public class SearchProfilingFieldDesignerViewModel : FieldDesignerViewModelBase<string>
    {
        private Visibility _searchVisibility;
        private string _currentValue;
        private bool _searchBoxActive;
        private bool _hasBeenEdited;
        private bool _hasValidSelection;
        private bool _isDirty;
        private bool _matterVisibility;
        private ICommand _selectionBtnDisableCommand;
        private ICommand _selectionBtnEnableCommand;
        private bool _fieldHoverTriggerData;
        private IEventAggregator _eventAggregator;
        
        private SingleItemFieldDesignerViewModel<string> _selectedItem;
        private ObservableCollection<SingleItemFieldDesignerViewModel<string>> _itemFields;
        private ICommand _mouseDownCommand;

        /// <summary>
        /// The event aggregator is kept for the commands, because the base class here receives only
        /// the data provider.
        /// </summary>
        public SearchProfilingFieldDesignerViewModel(IDataProvider dataProvider, IEventAggregator eventAggregator) 
            : base(dataProvider)
        {
            _eventAggregator = eventAggregator;
            _matterVisibility = true;
        }

        public ObservableCollection<SingleItemFieldDesignerViewModel<string>> ItemFields
        {
            get { return _itemFields; }
            
            set
            {
                _itemFields = value;
                OnPropertyChanged(() => ItemFields);
            }
        }

        /// <summary>
        /// A plain auto-property with no change notification; the commands set it directly.
        /// </summary>
        public bool IsSelected { get; set; }

        public SingleItemFieldDesignerViewModel<string> SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;
                OnPropertyChanged(() => SelectedItem);
            }
        }

        public override string CustomProfilingFieldValue
        {
            get { return CurrentValue; }
        }

        public override bool IsDirty
        {
            get { return _isDirty; }
        }

        /// <summary>
        /// This field never reports pending changes, so AcceptPendingChanges only needs to clear
        /// the dirty flag.
        /// </summary>
        public override bool HasPendingChange
        {
            get { return false; }
        }

        public bool MatterVisibility
        {
            get { return _matterVisibility; }
            set
            {
                _matterVisibility = value;
                OnPropertyChanged(() => MatterVisibility);
            }
        }

        /// <summary>
        /// The command is created on first read and reused after that, like the two
        /// selection-button commands below.
        /// </summary>
        public ICommand MouseDownCommand
        {
            get
            {
                return _mouseDownCommand ?? (_mouseDownCommand = new DelegateCommand(MouseDown));
            }
        }

        /// <summary>
        /// The field registers itself as UnityHelper.FormField and announces itself through
        /// FormFieldEvent before marking itself selected and asking for section buttons to be
        /// disabled.
        /// </summary>
        private void MouseDown()
        {
            UnityHelper.FormField = this;
            _eventAggregator.GetEvent<FormFieldEvent>().Publish(new FormFieldEventArgs(this));
            IsSelected = true;
            _eventAggregator.GetEvent<SectionDisableButtonEvent>().Publish(new SectionDisableButtonEventargs());
        }

        public ICommand SelectionBtnDisableCommand
        {
            get { return _selectionBtnDisableCommand ?? (_selectionBtnDisableCommand = new DelegateCommand(SelectionBtnDisable)); }
        }

        public ICommand SelectionBtnEnableCommand
        {
            get { return _selectionBtnEnableCommand ?? (_selectionBtnEnableCommand = new DelegateCommand(SelectionBtnEnable)); }
        }

        private void SelectionBtnEnable()
        {
            IsSelected = false;
            _eventAggregator.GetEvent<SectionEnableButtonEvent>().Publish(new SectionEnableButtonEventargs());
        }

        private void SelectionBtnDisable()
        {
            IsSelected = true;
            _eventAggregator.GetEvent<SectionDisableButtonEvent>().Publish(new SectionDisableButtonEventargs());
        }

        public override void AcceptPendingChanges()
        {
            _isDirty = false;
        }

        /// <summary>
        /// The dirty flag must be cleared after assigning CurrentValue, because that setter sets it
        /// to true.
        /// </summary>
        public override void LoadFieldData()
        {
            _hasBeenEdited = false;
            _hasValidSelection = false;
            CurrentValue = string.Empty;

            _isDirty = false;
            SearchVisibility = Visibility.Hidden;            
        }

        public bool FieldHoverTriggerData
        {
            get
            {
                return _fieldHoverTriggerData;
            }
            set
            {
                _fieldHoverTriggerData = value;
                OnPropertyChanged(() => FieldHoverTriggerData);
            }
        }

        /// <summary>
        /// forceUpdate is not read; the field is reset to DefaultValue in every call, and the
        /// search area is hidden.
        /// </summary>
        public override void SetDefaultIfNecessary(bool forceUpdate = false)
        {
            _hasBeenEdited = false;
            _hasValidSelection = false;
            CurrentValue = DefaultValue;
            _isDirty = false;
            SearchVisibility = Visibility.Hidden;
        }

        public override string CurrentValue
        {
            get { return _currentValue; }
            set
            {
                _currentValue = value;
                // Any non-empty text counts as a valid selection, so a default or typed value
                // passes Validate.
                _hasValidSelection = !string.IsNullOrEmpty(value);
                _isDirty = true;
                OnPropertyChanged(() => CurrentValue);
            }
        }

        /// <summary>
        /// An error appears only when the field is enabled, the search box is active or the field
        /// is read-only, it has been edited or made dirty, and CurrentValue is empty.
        /// </summary>
        public override string Validate(string propertyName)
        {
            var errorMessage = string.Empty;

            if (IsEnabled && SearchBoxActive && (_hasBeenEdited || _isDirty) && !_hasValidSelection)
            {
                errorMessage = Resources.Thisfieldismandatory;
            }

            Error = errorMessage;
            return errorMessage;
        }

        public override void Clear()
        {
            CurrentValue = string.Empty;
            _isDirty = false;            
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

        public bool SearchBoxActive
        {
            // Read-only fields always report the search box as active, whatever was last assigned.
            get { return IsReadOnly || _searchBoxActive; }

            set
            {
                _searchBoxActive = value;
                OnPropertyChanged(() => SearchBoxActive);
            }
        }

        /// <summary>
        /// This field gives no key for filtering.
        /// </summary>
        public override string GetKeyForFilter()
        {
            return string.Empty;
        }
    }
}
