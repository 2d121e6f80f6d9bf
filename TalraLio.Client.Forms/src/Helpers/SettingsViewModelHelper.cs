/*
 * Turns a designer form field into SettingFields entries and pushes the field's values into the
 * matching per-type settings view models, which are resolved once from the Unity container.
 * AddFields clears SettingFieldsCollection and handles single-value types through
 * CreateTextFields. AddMultipleChoiceFields and AddOtherOptionField instead append an entry and
 * hand the field to the radio, multi-check or combo view model. Type records the control type of
 * the last field passed to any Add method.
 */
using TalraLio.Client.Forms.ViewModels;
using TalraLio.Client.Forms.Interfaces;
using System.Collections.ObjectModel;
using Microsoft.Practices.Prism.Mvvm;
using Unity;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;
using static TalraLio.NetCommon.Forms;

namespace TalraLio.Client.Forms.Helpers
{
    public class SettingsViewModelHelper : BindableBase, ISettingsViewModelHelper
    {
        private ObservableCollection<SettingFields> _settingsFieldsCollection;
        protected bool ForceValidation;
        private readonly IRadioButtonGroupViewModel _viewModelRadioButton;
        private readonly IMultiCheckBoxGroupViewModel _viewModelMultiCheckbox;
        private readonly IComboBoxProfilingFieldViewModel _viewModelComboBox;
        private readonly ITextBoxGroupViewModel _viewModelSingleValueControl;
        private readonly ISearchableClientMatterGroupViewModel _clientMatterViewModel;
        private readonly ICustomControlSettingsViewModel _customControlSettingsViewModel;

        public SettingsViewModelHelper(IUnityContainer unityContainer)
        {
            // Set through the property so a change notification is raised; every Add method relies
            // on the collection being non-null.
            SettingFieldsCollection = new ObservableCollection<SettingFields>();
            // Each view model is resolved once here and reused for every field that passes through
            // this helper.
            _viewModelRadioButton = unityContainer.Resolve<IRadioButtonGroupViewModel>();
            _viewModelMultiCheckbox = unityContainer.Resolve<IMultiCheckBoxGroupViewModel>();
            _viewModelComboBox = unityContainer.Resolve<IComboBoxProfilingFieldViewModel>();
            _viewModelSingleValueControl = unityContainer.Resolve<ITextBoxGroupViewModel>();
            _clientMatterViewModel = unityContainer.Resolve<ISearchableClientMatterGroupViewModel>();
            _customControlSettingsViewModel = unityContainer.Resolve<ICustomControlSettingsViewModel>();
        }

        public ObservableCollection<SettingFields> SettingFieldsCollection
        {
            get { return _settingsFieldsCollection; }
            set { _settingsFieldsCollection = value; OnPropertyChanged(() => SettingFieldsCollection); }
        }

        public System.Guid Id { get; set; }

        public ControlType Type { get; set; }

        /// <summary>
        /// Entry point for single-value fields; all the work is in CreateTextFields.
        /// </summary>
        public void CreateFieldsData(IFormField field)
        {
            CreateTextFields(field);
        }

        /// <summary>
        /// Each case casts the field to FieldViewModelBase with the value type its control type
        /// implies, so a field whose class doesn't match throws InvalidCastException. Types with no
        /// case, such as the list fields, add nothing.
        /// </summary>
        public void CreateTextFields(IFormField field)
        {
            switch (field.Type)
            {
                case ControlType.TextBoxField:
                case ControlType.ComplexTextBoxField:
                case ControlType.ExternalIdField:
                    {
                        var settingsField = CreateAndReturnSettingsField(field);
                        FieldViewModelBase<string> fieldData = (FieldViewModelBase<string>)field;
                        settingsField.CurrentValue = fieldData.CurrentValue;
                        settingsField.IsInstructionTextEnabled = fieldData.IsInstructionTextEnabled;
                        SettingFieldsCollection.Add(settingsField);
                        // The entry is added before SetValues, so the collection already holds it
                        // when the text box view model receives it.
                        _viewModelSingleValueControl.SetValues(settingsField, field.Type);
                        break;
                    }

                case ControlType.InstructionTextBoxField:
                    {
                        var settingsField = CreateAndReturnSettingsField(field);
                        FieldViewModelBase<string> fieldData = (FieldViewModelBase<string>)field;
                        // A new instruction field with no text gets the default resource text
                        // written back onto the field itself, not just onto the settings copy.
                        if (fieldData.CurrentValue == null)
                        {
                            fieldData.CurrentValue = Properties.Resources.TxtNewInstruction;
                        }
                        settingsField.CurrentValue = fieldData.CurrentValue;
                        SettingFieldsCollection.Add(settingsField);
                        _viewModelSingleValueControl.SetValues(settingsField, field.Type);
                        break;
                    }
                  
                case ControlType.DecimalTextBoxField:
                    {
                        var settingsField = CreateAndReturnSettingsField(field);
                        FieldViewModelBase<decimal> fieldData = (FieldViewModelBase<decimal>)field;
                        // Converted with the current culture, so 12.5 may read as "12.5" or
                        // "12,5".
                        settingsField.CurrentValue = System.Convert.ToString(fieldData.CurrentValue);
                        SettingFieldsCollection.Add(settingsField);
                        _viewModelSingleValueControl.SetValues(settingsField, field.Type);
                        break;
                    }

                case ControlType.CheckBoxField:
                    {
                        var settingsField = CreateAndReturnSettingsField(field);
                        FieldViewModelBase<bool> fieldData = (FieldViewModelBase<bool>)field;
                        // A bool converts to "True" or "False".
                        settingsField.CurrentValue = System.Convert.ToString(fieldData.CurrentValue);
                        SettingFieldsCollection.Add(settingsField);
                        _viewModelSingleValueControl.SetValues(settingsField, field.Type);
                        break;
                    }

                case ControlType.DateSelectorField:
                    {
                        var settingsField = CreateAndReturnSettingsField(field);
                        FieldViewModelBase<System.DateTime> fieldData = (FieldViewModelBase<System.DateTime>)field;
                        // Convert.ToDateTime(null) returns DateTime.MinValue, so the settings
                        // value records only whether a date is set: MinValue gives "false", any
                        // other date gives "true".
                        var emptyDate = System.Convert.ToDateTime(null);
                        if (System.Convert.ToDateTime(fieldData.CurrentValue) == emptyDate)
                        {
                            settingsField.CurrentValue = "false";
                        }
                        else
                        {
                            settingsField.CurrentValue = "true";
                        }

                        SettingFieldsCollection.Add(settingsField);
                        _viewModelSingleValueControl.SetValues(settingsField, field.Type);
                        break;
                    }

                case ControlType.SearchableField:
                    {
                        // Client-matter entries omit FieldName, and the client matter view model
                        // receives the field itself rather than the settings copy.
                        var settingsField = CreateClientMatterField(field);
                        SettingFieldsCollection.Add(settingsField);
                        _clientMatterViewModel.SetValues(field);
                        break;
                    }

                case ControlType.CustomControl:
                    // Custom controls add no SettingFields entry, so after AddFields the
                    // collection is empty for them.
                    SetupCustomControlSettingsViewModel(field);
                    break;

                case ControlType.AttachmentPageCountField:
                    {
                        var settingsField = CreateAndReturnSettingsField(field);
                        FieldViewModelBase<int?> fieldData = (FieldViewModelBase<int?>)field;
                        // A null page count boxes to null, which Convert.ToString turns into an
                        // empty string.
                        settingsField.CurrentValue = System.Convert.ToString(fieldData.CurrentValue);
                        settingsField.IsInstructionTextEnabled = fieldData.IsInstructionTextEnabled;
                        // Missing instruction text is seeded from the page count on both the field
                        // and the settings copy: a count of 3 with no text gives "3" to both. With
                        // no count either, the settings InstructionText stays null.
                        if (string.IsNullOrEmpty(fieldData.InstructionText))
                        {
                            if (fieldData.CurrentValue.HasValue)
                            {
                                settingsField.InstructionText = fieldData.InstructionText = fieldData.CurrentValue.ToString();
                            }
                        }
                        else
                        {
                            settingsField.InstructionText = fieldData.InstructionText;
                        }
                        
                        SettingFieldsCollection.Add(settingsField);
                        _viewModelSingleValueControl.SetValues(settingsField, field.Type);
                        break;
                    }
            }
        }

        /// <summary>
        /// Copies only identity, flags, order and names; callers fill CurrentValue and instruction
        /// settings per type.
        /// </summary>
        public SettingFields CreateAndReturnSettingsField(IFormField field)
        {
            SettingFields settingsField = new SettingFields();
            {
                settingsField.Id = field.Id;
                settingsField.IsRequired = field.IsRequired;
                settingsField.IsEnabled = field.IsEnabled;
                settingsField.Visible = field.Visible;
                settingsField.CustomProfilingFieldName = field.CustomProfilingFieldName;
                settingsField.Order = field.Order;
                settingsField.FieldName = field.FieldName;
            }

            return settingsField;
        }

        /// <summary>
        /// Same copy as CreateAndReturnSettingsField except FieldName, which is left null.
        /// </summary>
        public SettingFields CreateClientMatterField(IFormField field)
        {
            SettingFields settingsField = new SettingFields();
            {
                settingsField.Id = field.Id;
                settingsField.IsRequired = field.IsRequired;
                settingsField.IsEnabled = field.IsEnabled;
                settingsField.Visible = field.Visible;
                settingsField.CustomProfilingFieldName = field.CustomProfilingFieldName;
                settingsField.Order = field.Order;
            }

            return settingsField;
        }

        public void AddFields(IFormField field)
        {
            Type = field.Type;
            // Cleared first, and each case adds at most one entry, so after this call the
            // collection holds this field's single entry or none.
            SettingFieldsCollection.Clear();
            CreateFieldsData(field);
        }

        public void AddMultipleChoiceFields(IFormField field)
        {
            Type = field.Type;
            // Unlike AddFields this doesn't clear the collection, so repeated calls append one
            // entry each.
            var settingsField = CreateSettingsFieldsForMultiChoiceFields(field);
            SettingFieldsCollection.Add(settingsField);

            switch (field.Type)
            {
                case ControlType.RadioButtonListField:
                    // The radio, multi-check and combo view models read the original field, not
                    // the appended settings copy.
                    _viewModelRadioButton.SetValues(field);
                    break;

                case ControlType.MultipleSelectListField:
                    _viewModelMultiCheckbox.SetValues(field);
                    break;
                    
                case ControlType.DropDownListField:
                    _viewModelComboBox.SetValues(field);
                    break;

            }
        }

        public void AddOtherOptionField(IFormField field)
        {
            Type = field.Type;
            var settingsField = CreateSettingsFieldsForMultiChoiceFields(field);
            SettingFieldsCollection.Add(settingsField);

            // Only radio and multi-select fields are passed on for their other option; any other
            // type just gets the appended entry.
            switch (field.Type)
            {
                case ControlType.RadioButtonListField:
                    _viewModelRadioButton.SetOtherOptionValue(field);
                    break;

                case ControlType.MultipleSelectListField:
                    _viewModelMultiCheckbox.SetOtherOptionValue(field);
                    break;
            }
        }

        /// <summary>
        /// Copies the same seven properties as CreateAndReturnSettingsField, in a different order.
        /// </summary>
        public SettingFields CreateSettingsFieldsForMultiChoiceFields(IFormField field)
        {
            SettingFields settingsField = new SettingFields();
            {
                settingsField.IsRequired = field.IsRequired;
                settingsField.Id = field.Id;
                settingsField.IsEnabled = field.IsEnabled;
                settingsField.Visible = field.Visible;
                settingsField.CustomProfilingFieldName = field.CustomProfilingFieldName;
                settingsField.Order = field.Order;
                settingsField.FieldName = field.FieldName;
            }
            return settingsField;
        }


        private void SetupCustomControlSettingsViewModel(IFormField field)
        {
            // Throws InvalidCastException unless the field is a CustomControlDesignerViewModel; a
            // null inner view model leaves the previously assigned one in place.
            var customControl = (CustomControlDesignerViewModel)field;
            if (customControl.CustomControlViewModel is not null)
            {
                _customControlSettingsViewModel.CustomControlViewModel = customControl.CustomControlViewModel;
            }
        }
    }
}
