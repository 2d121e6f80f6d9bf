/*
 * Holds one option row of a designer choice field and turns edits to it into events on the
 * injected event aggregator. The same class serves several field types: combo boxes use
 * DefaultValue and DropDownIsChecked, radio groups LabelText and IsChecked, and checkbox groups
 * LabelText and IsCheckBoxChecked. Four setters stay silent on the first assignment and publish an
 * UpdateFieldsEvent keyed by Id when a later value differs. Text changes also publish
 * OptionDataErrorInfoEvent so the owning view model rechecks duplicates. Delete and reorder
 * commands publish requests, and SwitchBetweenEditOptions swaps which edit buttons are shown.
 */
using TalraLio.Client.Forms.DesignerEvents;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Windows;
using System.Windows.Input;

namespace TalraLio.Client.Forms.ViewModels.DesignerTemplatesViewModel
{
    public class FieldOption : BindableBase
    {
        private readonly IEventAggregator _eventAggregator;
        private string _labelValue;
        private string _defaultValue;
        private bool? _currentValue;
        private bool? _dropDownIsChecked;
        private bool? _isCheckboxChecked;
        private bool _isError;
        private ICommand _moveOptionUpCommand;
        private ICommand _moveOptionDownCommand;
        private ICommand _deleteCommand;
        /// <summary>
        /// Left at the enum default, Visible, while the move buttons start Collapsed, so a new
        /// option shows delete and hides move until SwitchBetweenEditOptions is called.
        /// </summary>
        private Visibility _deleteOptionButtonVisibility;
        private Visibility _moveOptionButtonVisibility = Visibility.Collapsed;

        public FieldOption(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            
        }

        public string LabelText
        {
            get { return _labelValue; }
            set
            {
                // Only a change away from an already set label is published; the first label, as
                // assigned when an option is loaded, only raises PropertyChanged.
                if (_labelValue != null && _labelValue != value)
                {
                    _labelValue = value;
                    OnPropertyChanged(()=>LabelText);
                    // Asks every view model subscribed to OptionDataErrorInfoEvent on this
                    // aggregator to recheck its options for repeated text.
                    CheckForDuplicateItems("Radio");
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Properties.Resources.RadioButtionLabel, value, Id));
                }
                else
                {
                    _labelValue = value;
                    OnPropertyChanged(()=>LabelText);
                }
            }
        }

        public bool? DropDownIsChecked
        {
            get { return _dropDownIsChecked; }
            set
            {
                // HasValue means the flag was already set once; the event then carries the new
                // bool taken from value.Value.
                if (_dropDownIsChecked.HasValue && _dropDownIsChecked != value)
                {
                    _dropDownIsChecked = value;
                    OnPropertyChanged(() => DropDownIsChecked);
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Properties.Resources.DropDownDefault, value.Value, Id));
                }
                else
                {
                    _dropDownIsChecked = value;
                    OnPropertyChanged(() => DropDownIsChecked);
                }
            }
        }

        public string DefaultValue
        {
            get { return _defaultValue; }
            set
            {
                // DefaultValue holds a combo-box option's text; a change from an earlier non-null
                // text triggers a duplicate recheck and a ComboBoxLabel update.
                if (_defaultValue != null && _defaultValue != value)
                {
                    _defaultValue = value;
                    OnPropertyChanged(() => DefaultValue);
                    CheckForDuplicateItems("Combo");
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Properties.Resources.ComboBoxLabel, value, Id));
                }
                else
                {
                    _defaultValue = value;
                    OnPropertyChanged(() => DefaultValue);
                }
            }
        }

        public Visibility MoveOptionButtonVisibility
        {
            get { return _moveOptionButtonVisibility; }
            private set
            {
                _moveOptionButtonVisibility = value;
                OnPropertyChanged(() => MoveOptionButtonVisibility);
            }
        }

        public Visibility DeleteOptionButtonVisibility
        {
            get { return _deleteOptionButtonVisibility; }
            private set
            {
                _deleteOptionButtonVisibility = value;
                OnPropertyChanged(() => DeleteOptionButtonVisibility);
            }
        }


        public bool? IsChecked
        {
            get
            {
                return _currentValue;
            }
            set
            {
                // Radio check state, published under the literal RadioButtonGroup key once an
                // earlier value exists and the new one differs.
                if (_currentValue.HasValue && _currentValue != value)
                {
                    _currentValue = value;
                    OnPropertyChanged(() => IsChecked);
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs("RadioButtonGroup", value.Value, Id));
                }
                else
                {
                    _currentValue = value;
                    OnPropertyChanged(() => IsChecked);
                }
            }
        }

        public bool? IsCheckBoxChecked
        {
            get { return _isCheckboxChecked; }
            set
            {
                // Unlike the other flags, every non-null assignment publishes, even the first one
                // or one equal to the current value, so loading a checkbox option already sends a
                // MultiCheckboxGroup update; null is ignored and keeps the old value.
                if (value != null)
                {
                    _isCheckboxChecked = value;
                    OnPropertyChanged(() => IsCheckBoxChecked);
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs("MultiCheckboxGroup", value.Value, Id));
                }
            }
        }

        public bool IsError
        {
            get { return _isError; }
            set
            {
                _isError = value;
                OnPropertyChanged(()=>IsError);
            }
        }
        public bool IsOtherOptionEnabled { get; set; }

        public ICommand DeleteCommand
        {
            // Each command is created on first read and cached, so bindings get the same instance
            // every time.
            get { return _deleteCommand ?? (_deleteCommand = new DelegateCommand(DeleteField)); }
        }

        public ICommand MoveOptionUpCommand
        {
            get { return _moveOptionUpCommand ?? (_moveOptionUpCommand = new DelegateCommand(ReorderUpField)); }
        }

        public ICommand MoveOptionDownCommand
        {
            get { return _moveOptionDownCommand ?? (_moveOptionDownCommand = new DelegateCommand(ReorderDownField)); }
        }

        private void DeleteField()
        {  
            // Combo-box options keep their text in DefaultValue; when it is null, the delete
            // request names the option by LabelText instead.
            if (this.DefaultValue == null)
            {
                _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs("Delete", this.LabelText, Id));
            }
            else
            {
                _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs("Delete", this.DefaultValue, Id));
            }
        }

        private void ReorderDownField()
        {
            // The request carries LabelText, Id and the direction; this method moves nothing
            // itself.
            _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs("Reorder", this.LabelText, Id, ReorderOption.Down));
        }

        private void ReorderUpField()
        {
            _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs("Reorder", this.LabelText, Id, ReorderOption.Up));
        }

        public Guid Id { get; set; }

        private void CheckForDuplicateItems(string type)
        {
            // Both recognised kinds publish the same argument-less event; any other type string
            // publishes nothing.
            if (type == "Radio")
            {
                _eventAggregator.GetEvent<OptionDataErrorInfoEvent>().Publish(new OptionDataErrorInfoEventArgs());
            }
            else if (type == "Combo")
            {
                _eventAggregator.GetEvent<OptionDataErrorInfoEvent>().Publish(new OptionDataErrorInfoEventArgs());
            }
        }

        public void SwitchBetweenEditOptions()
        {
            // Both buttons toggle together, so from delete shown and move collapsed each call
            // swaps which one is visible.
            DeleteOptionButtonVisibility = SwitchVisibility(DeleteOptionButtonVisibility);
            MoveOptionButtonVisibility = SwitchVisibility(MoveOptionButtonVisibility);
        }

        private Visibility SwitchVisibility(Visibility visibility)
        {
            // Visible maps to Collapsed and any other value, Hidden included, maps to Visible.
            if (visibility == Visibility.Visible)
            {
                return Visibility.Collapsed;
            }
            return Visibility.Visible;
        }
    }
}
