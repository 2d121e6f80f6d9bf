/*
 * Builds one designer control from a SettingFields record: the factory creates the
 * ISingleValueControlField for the given control type, the record's values are copied in according
 * to that type, and the control is added to Options. Setting SelectedItem publishes
 * SetHoverEffectForAddedFieldEvent, but because each call resets the selection to the first
 * option, on a fresh group only the first SetValues call changes the selection and publishes.
 */
using TalraLio.Client.Forms.DesignerEvents;
using TalraLio.Client.Forms.Factory.Interfaces;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Collections.ObjectModel;
using static TalraLio.NetCommon.Forms;

namespace TalraLio.Client.Forms.ViewModels.DesignerTemplatesViewModel
{
    public class TextBoxGroupViewModel : BindableBase, ITextBoxGroupViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ISingleValueFieldFactory _singleValueFieldFactory;
        private ObservableCollection<ISingleValueControlField> _fieldOptions;
        private ISingleValueControlField _selectedItem;

        public TextBoxGroupViewModel(IEventAggregator eventAggregator, ISingleValueFieldFactory singleValueFieldFactory)
        {
            _eventAggregator = eventAggregator;
            _singleValueFieldFactory = singleValueFieldFactory;
            _fieldOptions = new ObservableCollection<ISingleValueControlField>();
        }

        public ObservableCollection<ISingleValueControlField> Options
        {
            get => _fieldOptions;
            set
            {
                _fieldOptions = value;
                OnPropertyChanged(() => Options);
            }
        }
        public ISingleValueControlField SelectedItem
        {
            get => _selectedItem;
            set
            {
                // Reassigning the same instance neither notifies nor publishes.
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    OnPropertyChanged(() => SelectedItem);
                    _eventAggregator.GetEvent<SetHoverEffectForAddedFieldEvent>().Publish(new SetHoverEffectForAddedField(SelectedItem));
                }
            }
        }

        /// <summary>
        /// Checkbox types take CurrentValue and IsRequired as booleans into IsChecked and
        /// IsMandatory; other types take CurrentValue as DefaultValue (InstructionText instead for
        /// a date-time picker with instruction text enabled) and IsRequired as IsChecked.
        /// </summary>
        public void SetValues(SettingFields fields, ControlType type)
        {
            var field = _singleValueFieldFactory.GetSingleValueControlField(type);
            field.Id = fields.Id;
            field.LabelText = fields.FieldName;
            if (type == ControlType.CheckBox || type == ControlType.SsCheckbox)
            {
                // Convert.ToBoolean accepts "true" or "false" in any letter case and gives false
                // for a null string; any other text throws FormatException.
                field.IsChecked = Convert.ToBoolean(fields.CurrentValue);
                field.IsMandatory = Convert.ToBoolean(fields.IsRequired);
            }
            else if (type == ControlType.DateTimePicker)
            {
                // With instruction text enabled, the default box gets the instruction text instead
                // of the current value.
                if (fields.IsInstructionTextEnabled)
                {
                    field.DefaultValue = fields.InstructionText;
                }
                else
                {
                    field.DefaultValue = fields.CurrentValue;
                }
                field.IsChecked = fields.IsRequired;
                field.IsInstructionValueChecked = fields.IsInstructionTextEnabled;
            }
            else
            {
                field.DefaultValue = fields.CurrentValue;
                field.IsChecked = fields.IsRequired;
                field.IsInstructionValueChecked = fields.IsInstructionTextEnabled;
            }
            Options.Add(field);

            // Always true right after the add, so the first option stays selected however many
            // options are added later.
            if (Options.Count > 0)
            {
                SelectedItem = Options[0];
            }
        }
    }
}
