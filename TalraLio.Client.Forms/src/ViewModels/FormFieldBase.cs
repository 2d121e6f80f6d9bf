/*
 * Abstract base for form field view models: it stores the shared field metadata, flags and
 * parent/child links as bindable properties and leaves loading, clearing, validation, defaulting
 * and updating to subclasses. Every property with a backing field raises PropertyChanged on each
 * set, while IsDirty, HasPendingChange and DataProvider are written only by subclasses and raise
 * nothing. AcceptPendingChanges resets the two change flags. The SetPropertyValue and
 * GetPropertyValue events are the hooks a form view model attaches to, so a field's named values
 * can be written and read outside it.
 */
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Forms.Interfaces;
using static TalraLio.NetCommon.Forms;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Forms.ViewModels
{
    [ExcludeFromCodeCoverage]
    public abstract class FormFieldBase : BindableBase, IFormField
    {
        #region Fields

        /// <summary>
        /// Backing fields for the properties below; each is read and written only through its
        /// property so that every change raises PropertyChanged.
        /// </summary>
        private Guid _id;
        private string _fieldName;
        private string _automationId;
        private int _controlIndex;
        private int _order;
        private ControlType _type;
        private Guid? _filterControlId;
        private IDictionary<string, string> _controlProperties;
        private bool _isEnabled;
        private bool _isFocused;
        private bool _visible;
        private bool _isRequired;
        private bool _isFirstControl;
        private bool _isReadOnly;
        private bool _isFreeText;
        private bool _isMatterFieldEnabled;
        private bool _isAllowOtherOptionEnabled;
        private bool _isInstructionTextEnabled;
        private bool _isAutoHeightEnabled;
        private bool _saveRecentValue;
        private string _customProfilingFieldName;
        private string _customProfilingFieldValue;
        private string _instructionText;
        private string _defaultValue;
        private string _error;
        private Guid? _sourceId;
        private Guid? _parentId;
        /// <summary>
        /// ParentField and ChildFields are set independently: assigning one does not update the
        /// other, so callers must wire both sides of a link.
        /// </summary>
        private List<IFormField> _childFields;
        private IFormField _parentField;

        #endregion

        /// <summary>
        /// Protected and empty, so instances exist only through subclasses and every property
        /// starts at its default; a new field is therefore hidden, disabled and not required, with
        /// null strings and collections, until a caller sets them.
        /// </summary>
        protected FormFieldBase()
        {
        }

        #region IFormField Members

        /// <summary>
        /// forceUpdate defaults to false; how it is honoured is left to each override.
        /// </summary>
        public abstract void SetDefaultIfNecessary(bool forceUpdate = false);

        public abstract void LoadFieldData();

        public abstract void Clear();

        public abstract void Revalidate();

        /// <summary>
        /// By the convention of the validators in these files, an empty string means the named
        /// property has no error.
        /// </summary>
        public abstract string Validate(string propertyName);

        /// <summary>
        /// Update is overloaded on a user id Guid and on a parent value string, and each concrete
        /// subclass must supply both.
        /// </summary>
        public abstract void Update(Guid userId);

        public abstract void Update(string parentValue);

        public abstract string GetKeyForFilter();

        /// <summary>
        /// The setter has no equality check, so assigning the same value still raises
        /// PropertyChanged and refreshes any bindings, as with every notifying property here.
        /// </summary>
        public int ControlIndex
        {
            get => _controlIndex;
            set
            {
                _controlIndex = value;
                OnPropertyChanged(() => ControlIndex);
            }
        }

        public bool IsFocused
        {
            get => _isFocused;
            set
            {
                _isFocused = value;
                OnPropertyChanged(() => IsFocused);
            }
        }

        public string AutomationId
        {
            get => _automationId;
            set
            {
                _automationId = value;
                OnPropertyChanged(() => AutomationId);
            }
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                _isEnabled = value;
                OnPropertyChanged(() => IsEnabled);
            }
        }

        public bool Visible
        {
            get => _visible;
            set
            {
                _visible = value;
                OnPropertyChanged(() => Visible);
            }
        }

        public string FieldName
        {
            get => _fieldName;
            set
            {
                _fieldName = value;
                OnPropertyChanged(() => FieldName);
            }
        }

        public bool IsRequired
        {
            get => _isRequired;
            set
            {
                _isRequired = value;
                OnPropertyChanged(() => IsRequired);
            }
        }

        public string CustomProfilingFieldName
        {
            get => _customProfilingFieldName;
            set
            {
                _customProfilingFieldName = value;
                OnPropertyChanged(() => CustomProfilingFieldName);
            }
        }

        public string CustomProfilingFieldValue
        {
            get => _customProfilingFieldValue;
            set
            {
                _customProfilingFieldValue = value;
                OnPropertyChanged(() => CustomProfilingFieldValue);
            }
        }

        public bool IsFirstControl
        {
            get => _isFirstControl;
            set
            {
                _isFirstControl = value;
                OnPropertyChanged(() => IsFirstControl);
            }
        }

        /// <summary>
        /// Kept as raw text for every field type, so each subclass parses it itself in
        /// SetDefaultIfNecessary.
        /// </summary>
        public string DefaultValue
        {
            get => _defaultValue;
            set
            {
                _defaultValue = value;
                OnPropertyChanged(() => DefaultValue);
            }
        }

        public Guid Id
        {
            get => _id;
            set
            {
                _id = value;
                OnPropertyChanged(() => Id);
            }
        }

        public int Order
        {
            get => _order;
            set
            {
                _order = value;
                OnPropertyChanged(() => Order);
            }
        }

        public ControlType Type
        {
            get => _type;
            set
            {
                _type = value;
                OnPropertyChanged(() => Type);
            }
        }

        public bool IsReadOnly
        {
            get => _isReadOnly;
            set
            {
                _isReadOnly = value;
                OnPropertyChanged(() => IsReadOnly);
            }
        }

        public bool IsMatterFieldEnabled
        {
            get => _isMatterFieldEnabled;
            set
            {
                _isMatterFieldEnabled = value;
                OnPropertyChanged(() => IsMatterFieldEnabled);
            }
        }

        public bool IsFreeText
        {
            get => _isFreeText;
            set
            {
                _isFreeText = value;
                OnPropertyChanged(() => IsFreeText);
            }
        }

        public bool IsAllowOtherOptionEnabled
        {
            get => _isAllowOtherOptionEnabled;
            set
            {
                _isAllowOtherOptionEnabled = value;
                OnPropertyChanged(() => IsAllowOtherOptionEnabled);
            }
        }

        public string InstructionText
        {
            get => _instructionText;
            set
            {
                _instructionText = value;
                OnPropertyChanged(() => InstructionText);
            }
        }

        public bool IsInstructionTextEnabled
        {
            get => _isInstructionTextEnabled;
            set
            {
                _isInstructionTextEnabled = value;
                OnPropertyChanged(() => IsInstructionTextEnabled);
            }
        }

        public bool IsAutoHeightEnabled
        {
            get => _isAutoHeightEnabled;
            set
            {
                _isAutoHeightEnabled = value;
                OnPropertyChanged(() => IsAutoHeightEnabled);
            }
        }

        public Guid? FilterControlId
        {
            get => _filterControlId;
            set
            {
                _filterControlId = value;
                OnPropertyChanged(() => FilterControlId);
            }
        }

        /// <summary>
        /// The dictionary reference is stored as given, so later edits by the caller show up here
        /// without a PropertyChanged; only replacing the whole dictionary notifies.
        /// </summary>
        public IDictionary<string, string> ControlProperties
        {
            get => _controlProperties;
            set
            {
                _controlProperties = value;
                OnPropertyChanged(() => ControlProperties);
            }
        }

        /// <summary>
        /// IsDirty, HasPendingChange and DataProvider are auto-properties with protected setters:
        /// only subclasses can change them, and those changes raise no PropertyChanged, so bindings
        /// to them do not refresh on their own.
        /// </summary>
        public bool IsDirty { get; protected set; }

        public bool HasPendingChange { get; protected set; }

        public IDataProvider DataProvider { get; protected set; }

        /// <summary>
        /// FormViewModel.InitialisePropertyEvents attaches handlers to both events, and those
        /// handlers forward the named value to the form's own SetPropertyValue and GetPropertyValue
        /// events.
        /// </summary>
        public event SetPropertyValueDelegate SetPropertyValue;

        public event GetPropertyValueDelegate GetPropertyValue;

        /// <summary>
        /// Virtual so subclasses can add their own reset; an override that does not call the base
        /// leaves IsDirty and HasPendingChange unchanged.
        /// </summary>
        public virtual void AcceptPendingChanges()
        {
            IsDirty = false;
            HasPendingChange = false;
        }

        public string Error
        {
            get => _error;
            set
            {
                _error = value;
                OnPropertyChanged(() => Error);
            }
        }

        public bool SaveRecentValue
        {
            get => _saveRecentValue;
            set
            {
                _saveRecentValue = value;
                OnPropertyChanged(() => SaveRecentValue);
            }
        }

        /// <summary>
        /// Plain auto-property with no notification; it stays null until assigned, so callers must
        /// check before invoking it.
        /// </summary>
        public Action<bool> UpdateChildFields { get; set; }

        public Guid? ParentId
        {
            get => _parentId;
            set
            {
                _parentId = value;
                OnPropertyChanged(() => ParentId);
            }
        }

        /// <summary>
        /// FormViewModel reads ParentField.CustomProfilingFieldValue when forwarding a value
        /// change, so this link also decides the parent value sent with each SetPropertyValue call.
        /// </summary>
        public IFormField ParentField
        {
            get => _parentField;
            set
            {
                _parentField = value;
                OnPropertyChanged(() => ParentField);
            }
        }

        public List<IFormField> ChildFields
        {
            get => _childFields;
            set
            {
                _childFields = value;
                OnPropertyChanged(() => ChildFields);
            }
        }

        /// <summary>
        /// FormViewModel sends SourceId with each forwarded value and sends Guid.Empty when it is
        /// null.
        /// </summary>
        public Guid? SourceId
        {
            get => _sourceId;
            set
            {
                _sourceId = value;
                OnPropertyChanged(() => SourceId);
            }
        }

        #endregion
    }
}
