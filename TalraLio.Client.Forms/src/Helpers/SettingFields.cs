/*
 * Bindable holder for one form field's settings as edited in the designer. Properties with backing
 * fields raise PropertyChanged through Prism's BindableBase, while auto-properties such as
 * IsRequired, Order and InstructionText don't, so bindings won't see later changes to those.
 */
using Microsoft.Practices.Prism.Mvvm;

namespace TalraLio.Client.Forms.Helpers
{
    public class SettingFields : BindableBase
    {
        private string _automationId;
        private bool _isEnabled;
        private bool _visible;
        private string _fieldName;
        private bool _isFocused;
        private int _controlIndex;
        protected bool ForceValidation;
        private string _currentValue;
        private bool _isInstructionTextEnabled;

        public SettingFields()
        {

        }

        /// <summary>
        /// Setters raise PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public bool IsFocused { get { return _isFocused; } set { _isFocused = value;  OnPropertyChanged(() => IsFocused); } }

        public string AutomationId { get { return _automationId; } set { _automationId = value; OnPropertyChanged(() => AutomationId); } }

        public bool IsEnabled { get { return _isEnabled; } set { _isEnabled = value; OnPropertyChanged(() => IsEnabled); } }

        public bool Visible { get { return _visible; } set { _visible = value;  OnPropertyChanged(() => Visible); } }

        public string FieldName { get { return _fieldName; } set { _fieldName = value; OnPropertyChanged(() => FieldName); } }

        public int ControlIndex { get { return _controlIndex; } set { _controlIndex = value; OnPropertyChanged(() => ControlIndex); } }

        public bool IsRequired { get; set; }

        public string CustomProfilingFieldName { get; set; }

        public bool IsFirstControl { get; set; }

        public string DefaultValue { get; set; }

        public System.Guid Id { get; set; }

        public System.Guid ItemId { get; set; }

        public int Order { get; set; }

        /// <summary>
        /// Holds each field type's value as text; SettingsViewModelHelper fills it with converted
        /// numbers, booleans and a true/false date flag.
        /// </summary>
        public string CurrentValue { get { return _currentValue; } set { _currentValue = value; OnPropertyChanged(() => CurrentValue); } }

        public bool IsInstructionTextEnabled { get { return _isInstructionTextEnabled; } set { _isInstructionTextEnabled = value; OnPropertyChanged(() => IsInstructionTextEnabled); } }

        public string InstructionText { get; set; }

    }
}
