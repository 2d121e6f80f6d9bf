/*
 * Represents one single-value control (label, default text, checked and mandatory flags) in the
 * form designer and reports edits as UpdateFieldsEvent messages carrying Id. Each publishing
 * setter treats the first assignment, from null or no value, as initialization that only notifies
 * bindings; a later, different value is stored and published, and an equal value is ignored.
 * Commands publish delete and instruction-text toggles for the same Id, and DefaultValue also
 * keeps IsError in step with whether the text is blank.
 */
using TalraLio.Client.Forms.DesignerEvents;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Properties;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Windows.Input;

namespace TalraLio.Client.Forms.ViewModels.DesignerTemplatesViewModel
{
    public class SingleValueItemControlsFieldOptions : BindableBase, ISingleValueControlField
    {
        public SingleValueItemControlsFieldOptions(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        private string _labelValue;
        private string _defaultValue;
        private bool? _currentValue;
        private bool? _isMandatory;
        private IEventAggregator _eventAggregator;
        private ICommand _deleteCommand;
        private bool _isError;
        private ICommand _ghostTextCommand;
        private ICommand _defaultTextCommand;
        private bool _isInstructionValueChecked;

        public string LabelText
        {
            get => _labelValue;
            set
            {
                // Going from null to "Name" only notifies; "Name" to "Title" stores, notifies and
                // publishes under Resources.Label; "Title" again does nothing. Setting null after
                // a label publishes null and returns the setter to its silent first-assignment
                // state.
                if (_labelValue != null && _labelValue != value)
                {
                    _labelValue = value;
                    OnPropertyChanged(() => LabelText);
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Resources.Label, value, Id, ReorderOption.None));
                }
                else if (_labelValue == null)
                {
                    _labelValue = value;
                    OnPropertyChanged(() => LabelText);
                }
            }
        }
        public string DefaultValue
        {
            get => _defaultValue;
            set
            {
                if (_defaultValue != null && _defaultValue != value)
                {
                    _defaultValue = value;
                    OnPropertyChanged(() => DefaultValue);
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Resources.TextValue, value, Id, ReorderOption.None));
                }
                else if (_defaultValue == null)
                {
                    _defaultValue = value;
                    OnPropertyChanged(() => DefaultValue);
                }

                // Runs on every assignment, even an ignored equal one: blank or whitespace text
                // sets IsError, e.g. "  " gives true and "Now" gives false.
                IsError = string.IsNullOrWhiteSpace(DefaultValue) ? true : false;
            }
        }

        public bool? IsChecked
        {
            get => _currentValue;
            set
            {
                // A missing previous value marks the first assignment, which is silent; later
                // changes are published under the MandatoryCheck key.
                if (_currentValue.HasValue && _currentValue != value)
                {
                    _currentValue = value;
                    OnPropertyChanged(() => IsChecked);
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Resources.MandatoryCheck, value.Value, Id, ReorderOption.None));
                }
                else if (!_currentValue.HasValue)
                {
                    _currentValue = value;
                    OnPropertyChanged(() => IsChecked);
                }
            }
        }

        public bool? IsMandatory
        {
            get => _isMandatory;
            set
            {
                // Same rule as IsChecked, but changes are published under the DateTimeMandatory
                // key.
                if (_isMandatory.HasValue && _isMandatory != value)
                {
                    _isMandatory = value;
                    OnPropertyChanged(() => IsMandatory);
                    _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Resources.DateTimeMandatory, value.Value, Id, ReorderOption.None));
                }
                else if (!_isMandatory.HasValue)
                {
                    _isMandatory = value;
                    OnPropertyChanged(() => IsMandatory);
                }
            }
        }

        public bool IsError
        {
            get => _isError;
            set
            {
                _isError = value;
                OnPropertyChanged(() => IsError);
            }
        }
        public virtual bool IsInstructionValueChecked
        {
            get => _isInstructionValueChecked;
            set
            {
                _isInstructionValueChecked = value;
                OnPropertyChanged(() => IsInstructionValueChecked);
            }
        }

        /// <summary>
        /// Each command is created on first access and reused afterwards.
        /// </summary>
        public ICommand DeleteCommand { get => _deleteCommand ?? (_deleteCommand = new DelegateCommand(DeleteField)); }

        private void DeleteField()
        {
            // Deletion is only requested here: the event carries the Delete key, an empty value
            // and Id.
            _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Resources.Delete, string.Empty, Id, ReorderOption.None));
        }

        public ICommand GhostTextCommand { get => _ghostTextCommand ?? (_ghostTextCommand = new DelegateCommand(SetGhostText)); }

        /// <summary>
        /// The ghost-text and default-text commands set IsInstructionValueChecked locally and
        /// publish the same InstructionTextCheck key, with true here and false in SetDefaultText.
        /// </summary>
        private void SetGhostText()
        {
            IsInstructionValueChecked = true;
            _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Resources.InstructionTextCheck, true, Id, ReorderOption.None));
        }

        public ICommand DefaultTextCommand { get => _defaultTextCommand ?? (_defaultTextCommand = new DelegateCommand(SetDefaultText)); }

        private void SetDefaultText()
        {
            IsInstructionValueChecked = false;
            _eventAggregator.GetEvent<UpdateFieldsEvent>().Publish(new UpdateFieldsEventArgs(Resources.InstructionTextCheck, false, Id, ReorderOption.None));
        }
        public Guid Id { get; set; }
    }
}
