/*
 * Holds a single-choice or multi-select form field whose options of type T arrive from a data
 * provider. OnDataReceived rebuilds Items under _itemsLock, and that lock is also registered with
 * WPF so bound views can read Items while another thread fills it. LoadFieldData and
 * SetDefaultIfNecessary choose the starting selection from the stored value or DefaultValue by
 * writing _selectedItem directly. The SelectedItem and CurrentValue setters handle later changes
 * and report the chosen Value through OnPropertyValueChanged. Multi-select state lives on each
 * item's IsSelected flag rather than in SelectedItem.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Data;
using System.Windows.Threading;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;

namespace TalraLio.Client.Forms.ViewModels
{
    public class MultipleChoiceFieldViewModel<T> : MultipleChoiceFieldViewModel, IMultipleChoiceFormField<T>
        where T : FormFieldOption
    {
        ObservableCollection<T> _items = new ObservableCollection<T>();

        T _selectedItem;

        public MultipleChoiceFieldViewModel(IDataProvider dataProvider)
            : base(dataProvider)
        {
            // Without a provider no options ever arrive, so Items stays empty and is not
            // registered for cross-thread access.
            if (dataProvider == null)
            {
                return;
            }

            // Pairs Items with the same lock OnDataReceived holds, so bindings can read the
            // collection while it is cleared and refilled off the UI thread.
            BindingOperations.EnableCollectionSynchronization(Items, _itemsLock);

            DataProvider.DataReceived += OnDataReceived;
        }

        public Action<T> SelectedItemUpdated { get; set; }

        public Action<IMultipleChoiceFormField<T>> FieldOptionsUpdated { get; set; }

        public override string CustomProfilingFieldValue
        {
            get
            {
                // Reports the option's Value, not its DisplayName, so profiling data stores the
                // key while CurrentValue shows the label.
                return _selectedItem != null ? _selectedItem.Value : string.Empty;
            }
        }

        protected virtual void OnDataReceived(IEnumerable<FormFieldOption> options)
        {
            // Reuses the array when the provider already passed one, so the source is enumerated
            // only once.
            var receivedOptions = options as FormFieldOption[] ?? options.ToArray();

            lock (_itemsLock)
            {
                // The query is deferred, so it runs inside the loop below after Items.Clear. Each
                // option is then compared with those already added in this pass, and a repeat of
                // an earlier received option is dropped. When sorting, OrderBy reads the whole
                // filtered sequence once at the start of the loop, while Items is still empty.
                var optionsToAdd = receivedOptions.Where(item => Items.FirstOrDefault(x => x.Equals(item)) == null);

                if (IsSorted)
                {
                    optionsToAdd = optionsToAdd.OrderBy(x => x.DisplayName);
                }

                Items.Clear();
                foreach (var option in optionsToAdd)
                {
                    // Every option added here gets OnValueChanged attached, so changes on an
                    // option reach this field.
                    option.ValueChanged += OnValueChanged;
                    // Throws InvalidCastException if the provider sends an option that is not a T.
                    Items.Add((T)option);
                }
            }

            // Raised after the lock is released, so handlers can read Items without waiting on it.
            FieldOptionsUpdated?.Invoke(this);

            // The field is enabled only when at least one option was received; an empty list
            // disables it.
            IsEnabled = receivedOptions.Count() != 0;
        }

        public override void LoadFieldData()
        {
            // Three cases follow: no stored value, a value equal to some option's Value, or a
            // value not among the options.
            var value = GetInitialValue();

            if (value == null)
            {
                // While editing, an empty placeholder item is selected so no option appears
                // chosen; the placeholder is not added to Items.
                if (EditEnabled)
                {
                    var emptyItem = Activator.CreateInstance<T>();
                    emptyItem.DisplayName = string.Empty;
                    emptyItem.Value = string.Empty;
                    _selectedItem = emptyItem;
                }
                else
                {
                    // Otherwise fall back to the option whose Value equals DefaultValue, or else
                    // the one with the lowest SortOrder. The result is null when DefaultValue
                    // matches nothing or Items is empty.
                    _selectedItem =
                        !string.IsNullOrEmpty(DefaultValue) ? Items.FirstOrDefault(x => x.Value == DefaultValue) : Items.OrderBy(x => x.SortOrder).FirstOrDefault();
                }

                // _selectedItem is written directly, so SelectedItemUpdated, OnChange and the
                // profiling update in the SelectedItem setter do not run; only the view is
                // notified.
                OnPropertyChanged(() => SelectedItem);
            }
            else if (Items.Any(x => x.Value == value))
            {
                _selectedItem = Items.First(x => x.Value == value);

                OnPropertyChanged(() => SelectedItem);
            }
            else
            {
                // Keeps a stored value no longer offered. For example, "Archived" becomes a new
                // selected item with DisplayName and Value both "Archived", and it is not added to
                // Items.
                var newItem = Activator.CreateInstance<T>();
                newItem.DisplayName = value;
                newItem.Value = value;
                _selectedItem = newItem;

                OnPropertyChanged(() => SelectedItem);
            }

            // Called on every branch, after the selection has been set.
            UpdateChildOptions();
        }

        public override void SetDefaultIfNecessary(bool forceUpdate = false)
        {
            // If Multi-Select is allowed and the default value is set to something...
            if (AllowMultipleSelection && !string.IsNullOrEmpty(DefaultValue))
            {
                // Parse the delimited value to get all the flagged checkbox's.
                var defaultFlaggedItems = DefaultValue.Split(new[] { NetCommon.Forms.ValueDelimiter }, StringSplitOptions.RemoveEmptyEntries);

                var defaultItems = new List<string>();
                defaultItems.AddRange(defaultFlaggedItems);

                // Items whose Value appears among the split parts are ticked. Items not listed
                // keep their current IsSelected, so nothing is unticked here.
                foreach (var item in Items)
                {
                    if (defaultItems.Exists(x => x == item.Value))
                    {
                        item.IsSelected = true;
                    }
                }
            }
            else if (SelectedItem == null || SelectedItem.Value == null || forceUpdate)
            {
                // Reached when nothing with a Value is selected or forceUpdate is set. It picks
                // the DefaultValue match or else the lowest SortOrder, and either may yield null.
                _selectedItem = !string.IsNullOrEmpty(DefaultValue)
                    ? Items.FirstOrDefault(x => x.Value == DefaultValue)
                    : Items.OrderBy(x => x.SortOrder).FirstOrDefault();

                OnPropertyChanged(() => SelectedItem);

                // Every item's flag is reset first, so afterwards at most the selected item has
                // IsOtherOptionEnabled.
                Items.ToList().ForEach(x => x.IsOtherOptionEnabled = false);

                if (SelectedItem?.Value != null && SelectedItem.Value.Contains(NetCommon.Forms.OtherOptionIdentifier))
                {
                    SelectedItem.IsOtherOptionEnabled = true;
                }
            }
        }

        public ICollectionView ItemsCollectionView
        {
            get
            {
                // Returns WPF's shared default view for the current collection, so sorting or
                // filtering applied to it is seen by every binding of Items.
                return CollectionViewSource.GetDefaultView(Items);
            }
        }

        public virtual ObservableCollection<T> Items
        {
            get
            {
                return _items;
            }
            set
            {
                // Swaps the reference under the same lock as OnDataReceived, so a refill never
                // runs while the reference is being replaced.
                lock (_itemsLock)
                {
                    _items = value;
                }

                OnPropertyChanged(() => Items);
                // The default view belongs to one specific collection, so replacing Items also
                // changes ItemsCollectionView.
                OnPropertyChanged(() => ItemsCollectionView);
            }
        }

        public virtual T SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // Assigning the item already selected is ignored, so callbacks and change events
                // do not fire again.
                if (!Equals(_selectedItem, value))
                {
                    _selectedItem = value;

                    // A null assignment, as Clear makes, skips the callback and profiling update
                    // but still raises OnChange and the property change.
                    if (_selectedItem != null)
                    {
                        // Allow the container to update itself with the new item (i.e a folder updating date due date based on setting, etc.)
                        SelectedItemUpdated?.Invoke(_selectedItem);

                        // Same reset as in SetDefaultIfNecessary, so only the newly selected item
                        // can have IsOtherOptionEnabled.
                        Items.ToList().ForEach(x => x.IsOtherOptionEnabled = false);

                        if (SelectedItem.Value != null && SelectedItem.Value.Contains(NetCommon.Forms.OtherOptionIdentifier))
                        {
                            SelectedItem.IsOtherOptionEnabled = true;
                        }

                        OnPropertyValueChanged(CustomProfilingFieldName, _selectedItem.Value, Id);
                    }

                    OnChange();
                    OnPropertyChanged(() => SelectedItem);
                }
            }
        }

        public override string CurrentValue
        {
            get
            {
                // The shown text is the DisplayName, while CustomProfilingFieldValue carries the
                // Value.
                return _selectedItem == null ? string.Empty : _selectedItem.DisplayName;
            }
            set
            {
                // The comparison ignores surrounding whitespace, so with "Red" selected, assigning
                // " Red " does nothing.
                if (_selectedItem == null || _selectedItem.DisplayName?.Trim() != value?.Trim())
                {
                    // Text matching no option's DisplayName becomes a new item. It gets that text
                    // as DisplayName and Value and a SortOrder equal to the current count, for
                    // example 3 with three items, and it is not added to Items.
                    var foundItem = Items.FirstOrDefault(x => x.DisplayName?.Trim() == value?.Trim());
                    if (foundItem == null)
                    {
                        foundItem = Activator.CreateInstance<T>();
                        foundItem.DisplayName = value;
                        foundItem.Value = value;
                        foundItem.SortOrder = Items.Count;
                    }

                    // Written to the field rather than through SelectedItem, so
                    // SelectedItemUpdated and the other-option reset do not run for typed text.
                    _selectedItem = foundItem;

                    OnChange();
                    OnPropertyChanged(() => SelectedItem);

                    OnPropertyValueChanged(CustomProfilingFieldName, _selectedItem.Value, Id);

                    // Queued on the current thread's dispatcher, so the CurrentValue notification
                    // is raised after this setter has returned rather than inside it.
                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => OnPropertyChanged(() => CurrentValue)));
                }
            }
        }

        public override void Clear()
        {
            // Goes through the SelectedItem setter, so clearing a selection raises OnChange and
            // the change notification but no profiling update.
            SelectedItem = default(T);
        }

        public virtual void SetItemByOptionId(Guid id)
        {
            // Can't select an item if there are no items
            if (Items.Count < 1)
            {
                return;
            }

            // Only options of type FormFieldOptionId are matched by Id, and the first item decides
            // this for the whole list.
            if (Items[0] is FormFieldOptionId)
            {
                // Find the item where the ID matches
                var item = Items.FirstOrDefault(x => x.Id == id);

                if (item != null)
                {
                    // If we find it, set it as selected
                    SelectedItem = item;
                }
                else
                {
                    // Otherwise use the default value (i.e. inbox - because the task referenced a deleted folder)
                    SelectedItem = !string.IsNullOrEmpty(DefaultValue)
                        ? Items.FirstOrDefault(x => x.Value == DefaultValue)
                        : Items.OrderBy(x => x.SortOrder).FirstOrDefault();
                }
            }
            else
            {
                // Other option types ignore the id and reload the selection from the stored value.
                LoadFieldData();
            }
        }

        public override string Validate(string propertyName)
        {
            string error = string.Empty;

            // Multi-select is judged by its ticked items, and only while the field does not have
            // focus.
            if (AllowMultipleSelection && !IsFocused)
            {
                var hasSelectedItem = Items.Any(x => x.IsSelected);

                // An error is reported only when the field is required, nothing is ticked, and
                // validation is enabled or forced. ForceValidation stays set in this branch.
                if (IsRequired && (!hasSelectedItem && (IsValidationEnabled || ForceValidation)))
                {
                    error = string.Format(Properties.Resources.Error_FieldRequiredToolTip, FieldName);

                    OnChange(false);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(CurrentValue) && !IsFocused)
                {
                    CurrentValue = CurrentValue.TrimEnd(' ');
                }

                // A required single-choice field is checked once it is dirty or forced and, unless
                // forced, only after focus leaves. ForceValidation is cleared after any such
                // check, whether it passes or fails.
                if (IsRequired && (IsDirty || ForceValidation) && (ForceValidation || !IsFocused))
                {
                    if (string.IsNullOrWhiteSpace(CurrentValue))
                    {
                        error = string.Format(Properties.Resources.Error_FieldRequiredToolTip, FieldName);

                        OnChange(false);
                    }

                    ForceValidation = false;
                }
            }


            // Stored on Error as well as returned, so an empty result clears an earlier message.
            Error = error;

            return error;
        }

        public override string GetKeyForFilter()
        {
            // Fields that filter on this one receive the selected DisplayName, not its Value.
            return _selectedItem == null ? string.Empty : _selectedItem.DisplayName;
        }
    }
}
