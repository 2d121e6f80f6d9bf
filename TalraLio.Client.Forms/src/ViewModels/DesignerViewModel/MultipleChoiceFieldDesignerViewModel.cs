/*
 * Keeps a pick-one (or, when AllowMultipleSelection is set, pick-several) list of FormFieldOption
 * objects for a form designer field and tracks which option is chosen. The constructor subscribes
 * to the data provider, so each DataReceived batch replaces Items and raises FieldOptionsUpdated.
 * LoadFieldData, SetDefaultIfNecessary and the CurrentValue setter then choose an option from
 * those Items. They write _selectedItem directly and raise only a property change, while the
 * public SelectedItem setter also fires SelectedItemUpdated and OnPropertyValueChanged. Dirty and
 * pending flags set by either path feed Validate and stay set until AcceptPendingChanges clears
 * them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Properties;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Forms.ViewModels.DesignerViewModel
{
    public class MultipleChoiceFieldDesignerViewModel : FormFieldDesignerViewModelBase<string>, IMultipleChoiceDesignerFormField
    {
        private ObservableCollection<FormFieldOption> _items = new ObservableCollection<FormFieldOption>();
        private FormFieldOption _selectedItem;
        private bool _hasPendingChange;
        private bool _editEnabled;
        private bool _isDirty;
        private bool _fieldHoverTriggerData;
        private bool _isAllowOtherOptionEnabled;

        public MultipleChoiceFieldDesignerViewModel(IDataProvider dataProvider, IEventAggregator eventAggregator) 
            : base(dataProvider, eventAggregator)
        {
            // With no data provider the early return skips the DataReceived subscription, so Items
            // stays empty unless it is set from outside.
            if (dataProvider == null)
            {
                return;
            }

            DataProvider.DataReceived += options =>
                {
                    // The options are materialised once, so the lazy sequence is not run again by
                    // the loop and by the count at the end.
                    var fieldOptions = options as FormFieldOption[] ?? options.ToArray();
                    Items.Clear();

                    // Items is cleared first, so this filter only drops options from the same
                    // batch that Equals an option already added; the first copy wins.
                    foreach (var item in fieldOptions.Where(item => Items.FirstOrDefault(x => x.Equals(item)) == null))
                    {
                        // An option whose Value contains the other-option marker is flagged so it
                        // can take free-text input.
                        if (item.Value.Contains(TalraLio.NetCommon.Forms.OtherOptionIdentifier))
                        {
                            item.IsOtherOptionEnabled = true;
                        }

                        Items.Add(item);
                    }

                    if (FieldOptionsUpdated != null)
                    {
                        FieldOptionsUpdated(this);
                    }

                    // An empty batch disables the field; any option enables it.
                    IsEnabled = fieldOptions.Count() != 0;
                };
        }


        /// <summary>
        /// Called from the SelectedItem setter only when a non-null option is assigned; the load
        /// and default paths do not call it.
        /// </summary>
        public Action<FormFieldOption> SelectedItemUpdated { get; set; }

        public Action<IMultipleChoiceDesignerFormField> FieldOptionsUpdated { get; set; }
        
        public bool AllowMultipleSelection { get; set; }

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
        /// Only a real change is stored and announced; the new flag is also copied onto the
        /// currently selected option, if there is one.
        /// </summary>
        public override bool IsAllowOtherOptionEnabled
        {
            get
            {
                return _isAllowOtherOptionEnabled;
            }
            
            set
            {
                if (_isAllowOtherOptionEnabled != value)
                {
                    _isAllowOtherOptionEnabled = value;
                    OnPropertyChanged(() => IsAllowOtherOptionEnabled);
                    if (SelectedItem != null)
                    {
                        SelectedItem.IsOtherOptionEnabled = IsAllowOtherOptionEnabled;
                    }
                }
            }
        }
        
        public void SetFocus()
        {
            if (IsFirstControl)
            {
                IsFocused = true;
            }
        }

        /// <summary>
        /// Sets the selection from GetInitialValue without going through the SelectedItem setter,
        /// so loading does not mark the field dirty or pending.
        /// </summary>
        public override void LoadFieldData()
        {
            var value = GetInitialValue();

            if (value == null)
            {
                // In edit mode a missing value gives a blank option rather than a default, leaving
                // the entry empty.
                if (_editEnabled)
                {
                    _selectedItem = new FormFieldOption { DisplayName = string.Empty, Value = string.Empty };
                }
                else
                {
                    _selectedItem = DefaultOrFirstOption;
                }

                OnPropertyChanged(() => SelectedItem);
                return;
            }

            // A value that matches no option's Value is still shown, wrapped in a new option that
            // is not added to Items.
            if (Items.Any(x => x.Value == value))
            {
                _selectedItem = Items.First(x => x.Value == value);
            }
            else
            {
                _selectedItem = new FormFieldOption { DisplayName = value, Value = value };
            }

            OnPropertyChanged(() => SelectedItem);
        }

        /// <summary>
        /// In multi-select mode DefaultValue holds several option values joined by the delimiter;
        /// empty pieces are dropped. Items whose Value is among them get IsSelected, and other
        /// items keep their current flag. For example, if DefaultValue splits into "A" and "B",
        /// only the options valued A and B are ticked.
        /// </summary>
        public override void SetDefaultIfNecessary(bool forceUpdate = false)
        {
            if (AllowMultipleSelection && !string.IsNullOrEmpty(DefaultValue))
            {
                var defaultOptionValues = DefaultValue.Split(new[] { TalraLio.NetCommon.Forms.ValueDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                var list = new List<string>();
                list.AddRange(defaultOptionValues);
                foreach (var item in Items)
                {
                    if (list.Exists(x => x == item.Value))
                    {
                        item.IsSelected = true;
                    }
                }
            }
            else if (SelectedItem == null || SelectedItem.Value == null || forceUpdate)
            {
                _selectedItem = DefaultOrFirstOption;
                OnPropertyChanged(() => SelectedItem);
            }
        }

        public virtual ObservableCollection<FormFieldOption> Items
        {
            get
            {
                return _items;
            }

            set
            {
                _items = value;
                OnPropertyChanged(() => Items);
            }
        }
        
        /// <summary>
        /// Null is accepted: it skips the callbacks but still marks the field dirty and pending.
        /// Because of this, Clear leads Validate to report a required field as empty.
        /// </summary>
        public virtual FormFieldOption SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                if (_selectedItem != null)
                {
                    if (SelectedItemUpdated != null)
                    {
                        SelectedItemUpdated(_selectedItem);
                    }

                    OnPropertyValueChanged(CustomProfilingFieldName, _selectedItem.Value, Id);
                }

                _isDirty = _hasPendingChange = true;
                OnPropertyChanged(() => SelectedItem);
            }
        }

        /// <summary>
        /// Reads and writes go by DisplayName, not Value. A Value-based view is exposed through
        /// CustomProfilingFieldValue.
        /// </summary>
        public override string CurrentValue
        {
            get
            {
                return _selectedItem == null ? string.Empty : _selectedItem.DisplayName;
            }

            set
            {
                if (_selectedItem == null || _selectedItem.DisplayName != value)
                {
                    // An unknown name becomes a new option placed after the existing ones. For
                    // example, with three items it gets SortOrder 3. It is not added to Items.
                    var option = Items.FirstOrDefault(x => x.DisplayName == value) ?? 
                                 new FormFieldOption { 
                                    DisplayName = value, 
                                    Value = value, 
                                    SortOrder = Items.Count 
                                 };

                    _selectedItem = option;
                    _isDirty = _hasPendingChange = true;
                    OnPropertyChanged(() => SelectedItem);
                    OnPropertyValueChanged(CustomProfilingFieldName, _selectedItem.Value, Id);
                }
            }
        }

        public override void Clear()
        {
            SelectedItem = null;
        }

        /// <summary>
        /// Picks the option with the given id when the list holds id-carrying options, and falls
        /// back to the default or first option when the id is not found. Other lists are reloaded
        /// from the initial value.
        /// </summary>
        public virtual void SetItemByOptionId(Guid id)
        {
            if (Items.Count < 1)
            {
                return;
            }
            
            // Only the first item's type is checked to decide which lookup to use.
            if (Items[0] is FormFieldOptionId)
            {
                var option = Items.Cast<FormFieldOptionId>().FirstOrDefault(x => x.Id == id);
                if (option != null)
                {
                    SelectedItem = option;
                }
                else
                {
                    SelectedItem = DefaultOrFirstOption; 
                }
            }
            else
            {
                LoadFieldData();
            }
        }

        /// <summary>
        /// A required field is checked once it is dirty or validation is forced. Unless forced, no
        /// error is shown while the field still has focus. ForceValidation lasts for one check and
        /// is cleared here.
        /// </summary>
        public override string Validate(string propertyName)
        {
            var errorMessage = string.Empty;

            if (IsRequired && (_isDirty || ForceValidation) &&
               (ForceValidation || !IsFocused))
            {
                if (string.IsNullOrEmpty(CurrentValue))
                {
                    errorMessage = string.Format(Resources.Error_FieldRequiredToolTip, FieldName);
                    _isDirty = true;
                }

                ForceValidation = false;
            }

            Error = errorMessage;
            return errorMessage;
        }

        public override string GetKeyForFilter()
        {
            return _selectedItem == null ? string.Empty : _selectedItem.DisplayName;
        }

        public override string CustomProfilingFieldValue
        {
            get { return _selectedItem != null ? _selectedItem.Value : string.Empty; }
        }

        public override bool IsDirty
        {
            get { return _isDirty; }
        }

        public override bool HasPendingChange
        {
            get { return _hasPendingChange; }
        }

        public override void AcceptPendingChanges()
        {
            _hasPendingChange = false;
            _isDirty = false;
        }

        public bool EditEnabled
        {
            get
            {
                return _editEnabled;
            }

            set
            {
                _editEnabled = value;
                OnPropertyChanged(() => EditEnabled);
            }
        }

        /// <summary>
        /// Prefers the option whose Value equals DefaultValue, then the one with the lowest
        /// SortOrder. For example, SortOrders 2, 0 and 1 give the second item. It is null when
        /// Items is empty.
        /// </summary>
        private FormFieldOption DefaultOrFirstOption
        {
            get
            {
                var option = Items.FirstOrDefault(x => x.Value == DefaultValue);
                return option ?? Items.OrderBy(x => x.SortOrder).FirstOrDefault();
            }
        }
    }
}
