/*
 * Base view model for one form field that holds a value of type T. It keeps bindable UI state such
 * as focus, visibility, read-only and error text, and each setter raises a change notification. It
 * is tied to external storage through two events. GetPropertyValue supplies stored text, which
 * GetInitialValue converts to T. SetPropertyValue sends changes out, and firing it marks the value
 * as changed. When focus is later lost, each child field is asked to reload its options using this
 * field's CustomProfilingFieldValue, and the child passes that value to its DataProvider.
 * Validation, the current value and dirty tracking are left to derived classes; the IDataErrorInfo
 * indexer calls Validate for each bound property.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Prism.Mvvm;
using TalraLio.Client.Forms.Interfaces;
using System.ComponentModel;
using static TalraLio.NetCommon.Forms;
using TalraLio.Client.Common.Infrastructure.Forms;

namespace TalraLio.Client.Forms.ViewModels
{
    public abstract class FieldViewModelBase<T> : BindableBase, IFormField, IDataErrorInfo
    {
        /// <summary>
        /// Extra control settings keyed by name; it starts as an empty dictionary, so callers can
        /// add entries without a null check.
        /// </summary>
        public IDictionary<string, string> ControlProperties { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// The data provider is fixed here because its setter is private, and it is what both
        /// Update overloads call; ChildFields starts as an empty list.
        /// </summary>
        protected FieldViewModelBase(IDataProvider dataProvider)
        {
            DataProvider = dataProvider;
            ChildFields = new List<IFormField>();
        }

        public virtual bool IsAllowOtherOptionEnabled { get; set; }

        private bool _isInstructionTextEnabled;

        public bool IsInstructionTextEnabled
        {
            get { return _isInstructionTextEnabled; }
            set
            {
                _isInstructionTextEnabled = value;
                OnPropertyChanged(() => IsInstructionTextEnabled);
            }
        }

        private string _instructionText;

        public string InstructionText
        {
            get { return _instructionText; }
            set
            {
                _instructionText = value;
                OnPropertyChanged(() => InstructionText);
            }
        }

        private bool _isAutoHeightEnabled;

        public bool IsAutoHeightEnabled
        {
            get { return _isAutoHeightEnabled; }
            set
            {
                _isAutoHeightEnabled = value;
                OnPropertyChanged(() => IsAutoHeightEnabled);
            }
        }

        public ControlType Type { get; set; }

        private string _error;

        public virtual string Error
        {
            get { return _error; }
            // Setting Error also sets IsError: any text with a non-blank character, such as
            // "Required", gives true, while null, "" or whitespace gives false; IsError changes
            // and notifies before Error does.
            set
            {
                _error = value;
                IsError = !string.IsNullOrWhiteSpace(value);
                OnPropertyChanged(() => Error);
            }
        }

        private bool _isError;

        public bool IsError
        {
            get { return _isError; }
            private set
            {
                _isError = value;
                OnPropertyChanged(() => IsError);
            }
        }

        /// <summary>
        /// Retrieve the error message for the specified property.
        /// </summary>
        public string this[string columnName]
        {
            // WPF binding reads this indexer for each property name; it returns whatever the
            // derived Validate returns, and under IDataErrorInfo a null or empty result means no
            // error.
            get
            {
                return Validate(columnName);
            }
        }

        private bool _isReadOnly;

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                _isReadOnly = value;
                OnPropertyChanged(() => IsReadOnly);
            }
        }

        /// <summary>
        /// Reads the stored value under this field's own CustomProfilingFieldName.
        /// </summary>
        protected T GetInitialValue()
        {
            return GetInitialValue(CustomProfilingFieldName);
        }

        /// <summary>
        /// Asks the GetPropertyValue handler for the text stored under the given name and converts
        /// it to T; with no handler, or with null or empty text, default(T) is returned.
        /// </summary>
        protected T GetInitialValue(string customProfilingFieldName)
        {
            T result = default(T);

            // Copies the event into a local so the null check and the call use the same handler
            // list.
            var valueChanged = GetPropertyValue;

            if (valueChanged != null)
            {
                var value = valueChanged(customProfilingFieldName);

                if (!string.IsNullOrEmpty(value))
                {
                    // For bool fields "1" and "0" become "True" and "False" first, because
                    // Convert.ChangeType cannot turn "1" into a bool; any other text is passed on
                    // unchanged.
                    if (typeof (T) == typeof (bool))
                    {
                        if (value == "1")
                        {
                            value = true.ToString();
                        }
                        else if (value == "0")
                        {
                            value = false.ToString();
                        }
                    }
                    // This throws if the text cannot be converted to T. Dates are stored in the
                    // invariant "yyyy/MM/dd HH:mm" form, so they are read with the invariant culture.
                    var type = Nullable.GetUnderlyingType(typeof (T)) ?? typeof (T);
                    // Nullable.GetUnderlyingType unwraps types such as int? to int, because
                    // ChangeType cannot target Nullable; for example "42" with T int? gives 42
                    // boxed, which unboxes to int?. Non-date values use the current culture.
                    result = (T) Convert.ChangeType(value, type, type == typeof (DateTime) ? System.Globalization.CultureInfo.InvariantCulture : System.Globalization.CultureInfo.CurrentCulture);
                }
            }

            return result;
        }

        /// <summary>
        /// Raised to write a value out; handlers receive this field, the name and the text.
        /// </summary>
        public event SetPropertyValueDelegate SetPropertyValue;
        /// <summary>
        /// Calls the SetPropertyValue handlers and then marks the value changed so the next loss of
        /// focus refreshes child fields; with no handler attached nothing is marked.
        /// </summary>
        protected virtual void OnPropertyValueChanged(string name, string value, Guid id)
        {
            var handler = SetPropertyValue;
            
            if (handler != null)
            {
                handler(this, name, value);
                _valueChanged = true;
            }
        }

        public event GetPropertyValueDelegate GetPropertyValue;

        private bool _isFocused;
        private int _controlIndex;

        /// <summary>
        /// Set by Revalidate for derived classes to read.
        /// </summary>
        protected bool ForceValidation;
        private bool _valueChanged;

        public bool IsFocused
        {
            get { return _isFocused; }
            // Losing focus while _valueChanged is set refreshes child fields. The flag is then
            // cleared on every set, so gaining focus also discards a pending refresh, and a second
            // blur does not repeat it.
            set
            {
                _isFocused = value;
                OnPropertyChanged(() => IsFocused);

                if (!value && _valueChanged)
                {
                    UpdateChildOptions();
                }
                _valueChanged = false;
            }
        }

        private string _automationId;

        public string AutomationId
        {
            get { return _automationId; }
            set
            {
                _automationId = value;
                OnPropertyChanged(() => AutomationId);
            }
        }

        private bool _isEnabled;

        public virtual bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                OnPropertyChanged(() => IsEnabled);
            }
        }

        private bool _visible;

        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                OnPropertyChanged(() => Visible);
            }
        }

        private string _fieldName;

        public string FieldName
        {
            get { return _fieldName; }
            set
            {
                _fieldName = value;

                OnPropertyChanged(() => FieldName);
            }
        }

        /// <summary>
        /// An empty user id requests the general data; any other id requests data for that user.
        /// </summary>
        public virtual void Update(Guid userId)
        {
            if (userId == Guid.Empty)
            {
                DataProvider.RequestData();
            }
            else
            {
                DataProvider.RequestDataForUser(userId);
            }
        }

        /// <summary>
        /// UpdateChildOptions calls this on each child with the parent's value, so the provider can
        /// request data for that value.
        /// </summary>
        public void Update(string parentValue)
        {
            DataProvider.RequestData(parentValue);
        }

        public int ControlIndex
        {
            get { return _controlIndex; }
            set
            {
                _controlIndex = value;
                OnPropertyChanged(() => ControlIndex);
            }
        }

        /// <summary>
        /// Pushes this field's CustomProfilingFieldValue into Update(string) on every child; does
        /// nothing when ChildFields is null or empty.
        /// </summary>
        protected void UpdateChildOptions()
        {
            if (ChildFields != null && ChildFields.Count > 0)
            {
                ChildFields.ForEach(x => x.Update(CustomProfilingFieldValue));
            }
        }

        private bool _isRequired;

        public bool IsRequired
        {
            get { return _isRequired; }
            set
            {
                _isRequired = value;
                OnPropertyChanged(() => IsRequired);
            }
        }
        /// <summary>
        /// Text form of the current value that UpdateChildOptions passes to child fields.
        /// </summary>
        public abstract string CustomProfilingFieldValue { get; }
        public abstract bool IsDirty { get; }
        public abstract bool HasPendingChange { get; }
        public abstract void AcceptPendingChanges();
        public abstract void LoadFieldData();
        public abstract void SetDefaultIfNecessary(bool forceUpdate = false);
        public abstract T CurrentValue { get; set; }
        public abstract string Validate(string propertyName);
        public abstract void Clear();
        public abstract string GetKeyForFilter();

        public string CustomProfilingFieldName { get; set; }

        public bool IsFirstControl { get; set; }

        public string DefaultValue { get; set; }

        public Guid Id { get; set; }

        public int Order { get; set; }

        public IDataProvider DataProvider { get; private set; }

        public bool SaveRecentValue { get; set; }

        /// <summary>
        /// Sets ForceValidation and re-raises the IsFocused notification without changing focus, so
        /// anything bound to IsFocused reads it again.
        /// </summary>
        public virtual void Revalidate()
        {
            ForceValidation = true;
            OnPropertyChanged(() => IsFocused);
        }

        public Action<bool> UpdateChildFields { get; set; }

        private bool _isMatterFieldEnabled;

        public bool IsMatterFieldEnabled
        {
            get { return _isMatterFieldEnabled; }
            set
            {
                _isMatterFieldEnabled = value;
                OnPropertyChanged(() => IsMatterFieldEnabled);
            }
        }

        private bool _isFreeText;

        public bool IsFreeText
        {
            get { return _isFreeText; }
            set
            {
                _isFreeText = value;
                OnPropertyChanged(() => IsFreeText);
            }
        }

        public Guid? FilterControlId { get; set; }

        /// <summary>
        /// Fields whose options depend on this one; the public setter allows null, which
        /// UpdateChildOptions tolerates.
        /// </summary>
        public List<IFormField> ChildFields { get; set; }

        public IFormField ParentField { get; set; }

        public Guid? ParentId { get; set; }
        public Guid? SourceId { get; set; }
    }
}
