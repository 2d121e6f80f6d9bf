/*
 * Abstract base for one designer form field holding a value of type T. Display flags raise change
 * notifications, and the IDataErrorInfo indexer hands each column name to the derived class's
 * Validate. Values flow out through two events: GetInitialValue reads the stored string for
 * CustomProfilingFieldName and converts it to T, while OnPropertyValueChanged writes one back and
 * marks a pending change. When focus then leaves the field, each child in ChildFields is refreshed
 * with this field's CustomProfilingFieldValue, which that child passes to its own DataProvider.
 */
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Forms.Constants;
using TalraLio.Client.Forms.Interfaces;
using static TalraLio.NetCommon.Forms;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TalraLio.Client.Forms.ViewModels.DesignerViewModel
{
    public abstract class FieldDesignerViewModelBase<T> : BindableBase, IFormField, IDataErrorInfo
    {
        private string _automationId;
        private bool _isEnabled;
        private bool _visible;
        private string _fieldName;
        private bool _isFocused;
        private int _controlIndex;
        /// <summary>
        /// Set by Revalidate just before it re-raises the IsFocused notification; this class never
        /// clears it.
        /// </summary>
        protected bool ForceValidation;
        private bool _isReadOnly;
        /// <summary>
        /// True once a value has gone out through SetPropertyValue; every IsFocused assignment
        /// clears it, and the children are refreshed only when focus is lost while it is set.
        /// </summary>
        private bool _valueChanged;
        private bool _isRequired;
        private bool _isMatterFieldEnabled;
        private bool _isFreeText;
        /// <summary>
        /// Starts as an empty dictionary so reads before any assignment see no entries; the setter
        /// accepts any value, null included, and raises no notification.
        /// </summary>
        private IDictionary<string, string> _controlProperties = new Dictionary<string, string>();

        public abstract string CustomProfilingFieldValue { get; }

        public abstract bool IsDirty { get; }

        public abstract bool HasPendingChange { get; }

        public abstract void AcceptPendingChanges();

        public abstract void LoadFieldData();

        public abstract void SetDefaultIfNecessary(bool forceUpdate = false);

        protected FieldDesignerViewModelBase(IDataProvider dataProvider)
        {
            // The provider is fixed here and used by both Update overloads; ChildFields starts
            // empty, so UpdateChildOptions does nothing until children are added.
            DataProvider = dataProvider;
            ChildFields = new List<IFormField>();
        }

        public abstract T CurrentValue { get; set; }

        public abstract string Validate(string propertyName);
        public abstract void Clear();
        public abstract string GetKeyForFilter();

        public ControlType Type { get; set; }

        public IDictionary<string, string> ControlProperties
        {
            get { return _controlProperties; }
            set
            {
                _controlProperties = value;
            }
        }

        public bool IsAllowOtherOptionEnabled { get; set; }

        public bool IsInstructionTextEnabled { get; set; }

        public string InstructionText { get; set; }

        public bool IsAutoHeightEnabled { get; set; }

        public virtual string Error { get; set; }

        /// <summary>
        /// Binding calls this for each bound property name; by the IDataErrorInfo convention, null
        /// or empty from Validate means no error.
        /// </summary>
        public string this[string columnName]
        {
            get { return Validate(columnName); }
        }

        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }
            set
            {
                _isReadOnly = value;
                OnPropertyChanged(() => IsReadOnly);
            }
        }

        /// <summary>
        /// Returns default(T) when no GetPropertyValue handler exists or the stored string is null
        /// or empty. For bool fields, "1" and "0" are first mapped to "True" and "False", because
        /// Boolean parsing accepts the words and not digits; so a stored "1" yields true. Any other
        /// string goes to Convert.ChangeType as it is, which throws if it can't be read as T.
        /// </summary>
        protected T GetInitialValue()
        {
            T initValue = default(T);
            if (GetPropertyValue != null)
            {
                string value = GetPropertyValue(CustomProfilingFieldName);
                if (!string.IsNullOrEmpty(value))
                {
                    if (typeof(T) == typeof(bool))
                    {
                        if (value == "1")
                        {
                            value = "True";
                        }
                        else if (value == "0")
                        {
                            value = "False";
                        }
                    }

                    initValue = (T)Convert.ChangeType(value, typeof(T));
                }
            }

            return initValue;
        }

        public event SetPropertyValueDelegate SetPropertyValue;

        public event GetPropertyValueDelegate GetPropertyValue;

        /// <summary>
        /// The change is marked only when a handler exists, so with no subscriber a later loss of
        /// focus leaves the children as they are.
        /// </summary>
        protected virtual void OnPropertyValueChanged(string name, string value, Guid id)
        {
            if (SetPropertyValue != null)
            {
                SetPropertyValue(this, name, value);
                _valueChanged = true;
            }
        }

        public bool IsFocused
        {
            get
            {
                return _isFocused;
            }
            set
            {
                _isFocused = value;
                OnPropertyChanged(() => IsFocused);

                // Children refresh only on a set to false after a value change; setting true also
                // clears the flag, so a change followed by focus being set again before it is lost
                // triggers no refresh.
                if (!value && _valueChanged)
                {
                    UpdateChildOptions();
                }

                _valueChanged = false;
            }
        }

        public string AutomationId
        {
            get
            {
                return _automationId;
            }
            set
            {
                _automationId = value;
                OnPropertyChanged(() => AutomationId);
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                OnPropertyChanged(() => IsEnabled);
            }
        }

        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
                OnPropertyChanged(() => Visible);
            }
        }

        public string FieldName
        {
            get
            {
                return _fieldName;
            }
            set
            {
                _fieldName = value;
                OnPropertyChanged(() => FieldName);
            }
        }

        /// <summary>
        /// Guid.Empty stands for no particular user and asks for the general data; any other id
        /// asks for that user's data.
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
        /// Children are refreshed through this overload, given the parent's
        /// CustomProfilingFieldValue as the filter.
        /// </summary>
        public void Update(string parentValue)
        {
            DataProvider.RequestData(parentValue);
        }

        public int ControlIndex
        {
            get
            {
                return _controlIndex;
            }
            set
            {
                _controlIndex = value;
                OnPropertyChanged(() => ControlIndex);
            }
        }

        protected void UpdateChildOptions()
        {
            // Guards a null list as well, since ChildFields has a public setter.
            if (ChildFields is null || ChildFields.Count == 0)
                return;

            ChildFields.ForEach(x => x.Update(CustomProfilingFieldValue));
        }

        public bool IsRequired
        {
            get
            {
                return _isRequired;
            }
            set
            {
                _isRequired = value;
                OnPropertyChanged(() => IsRequired);
            }
        }

        public string CustomProfilingFieldName { get; set; }

        public bool IsFirstControl { get; set; }

        public string DefaultValue { get; set; }

        public Guid Id { get; set; }

        public int Order { get; set; }

        public IDataProvider DataProvider { get; private set; }

        public bool SaveRecentValue { get; set; }

        /// <summary>
        /// Raising IsFocused's notification without changing its value makes bindings read it
        /// again, which also re-queries the error indexer for it.
        /// </summary>
        public virtual void Revalidate()
        {
            ForceValidation = true;
            OnPropertyChanged(() => IsFocused);
        }

        public Action<bool> UpdateChildFields { get; set; }

        public bool IsMatterFieldEnabled
        {
            get
            {
                return _isMatterFieldEnabled;
            }
            set
            {
                _isMatterFieldEnabled = value;
                OnPropertyChanged(() => IsMatterFieldEnabled);
            }
        }

        public bool IsFreeText
        {
            get
            {
                return _isFreeText;
            }
            set
            {
                _isFreeText = value;
                OnPropertyChanged(() => IsFreeText);
            }
        }

        public Guid? FilterControlId { get; set; }

        public List<IFormField> ChildFields { get; set; }

        public IFormField ParentField { get; set; }

        public Guid? ParentId { get; set; }

        public Guid? SourceId { get; set; }

        public void SetFocus()
        {
        }
    }
}
