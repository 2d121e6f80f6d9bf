/*
 * Holds one value of type T for a designer field. It loads an initial value and, when there is
 * none, converts the DefaultValue text into T. Every assignment through the CurrentValue setter
 * raises the dirty and pending flags, and AcceptPendingChanges clears them. Validate reports a
 * required-field message, and the value's text feeds CustomProfilingFieldValue and the filter key.
 */
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Forms.DesignerEvents;
using TalraLio.Client.Forms.Properties;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Windows;

namespace TalraLio.Client.Forms.ViewModels.DesignerViewModel
{
    public class SingleItemFieldDesignerViewModel<T> : FormFieldDesignerViewModelBase<T>
    {
        #region Instance Variables

        protected bool _hasPendingChanges = false;
        protected bool _isDirty = false;

        protected T _currentValue;

        private bool _isSearchButtonVisible;
        private bool _fieldHoverTriggerData;

        private Visibility _isVisible;

        #endregion

        public SingleItemFieldDesignerViewModel(IDataProvider dataProvider, IEventAggregator eventAggregator)
            : base(dataProvider, eventAggregator)
        {
        }

        public override void LoadFieldData()
        {
            // Sets the backing field directly, so loading leaves the dirty and pending flags
            // unset.
            _currentValue = GetInitialValue();

            if (_currentValue == null && !String.IsNullOrEmpty(DefaultValue))
            {
                if (typeof(T) == typeof(Boolean))
                {
                    // A bool default is rewritten to text before conversion, with "1" meaning
                    // "true".
                    DefaultValue = DefaultValue == "1" ? "true" : "false";
                }
                // Unwraps nullable types. For example, a T of int? with the default "5" converts
                // to int 5 and is stored as 5.
                _currentValue = (T)Convert.ChangeType(DefaultValue, System.Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
            }

            OnPropertyChanged(() => CurrentValue);
            UpdateChildOptions();
        }

        public override void SetDefaultIfNecessary(bool forceUpdate = false)
        {
            // A forced call with an empty default changes nothing, except when T is bool. In that
            // case "" becomes "false" and the value becomes false. This method raises no
            // PropertyChanged and leaves the flags untouched.
            if ((_currentValue == null && !String.IsNullOrEmpty(DefaultValue)) || forceUpdate)
            {
                if (typeof(T) == typeof(Boolean))
                {
                    DefaultValue = DefaultValue == "1" || String.Equals(DefaultValue, "true", StringComparison.OrdinalIgnoreCase) ? "true" : "false";
                }

                if (!String.IsNullOrEmpty(DefaultValue))
                {
                    var underlyingType = System.Nullable.GetUnderlyingType(typeof(T));

                    if (underlyingType != null)
                    {
                        _currentValue = (T)Convert.ChangeType(DefaultValue, underlyingType);
                    }
                    else
                    {
                        _currentValue = (T)Convert.ChangeType(DefaultValue, typeof(T));
                    }
                }
            }
        }

        /// <summary>
        /// A null value reads as an empty string.
        /// </summary>
        public override string CustomProfilingFieldValue => _currentValue?.ToString() ?? string.Empty;

        protected override void SelectionBtnEnable()
        {
            base.SelectionBtnEnable();
            IsSelected = false;
        }
        protected override void SelectionBtnDisable()
        {
            IsSelected = true;
            base.SelectionBtnDisable();
        }

        public bool FieldHoverTriggerData
        {
            get { return _fieldHoverTriggerData; }
            set
            {
                _fieldHoverTriggerData = value;
                OnPropertyChanged(() => FieldHoverTriggerData);
            }
        }
        public Visibility IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                OnPropertyChanged(() => IsVisible);
            }
        }
        public bool IsSelected { get; set; }
        public override T CurrentValue
        {
            get { return _currentValue; }
            set
            {
                // Every assignment, even of the same value, marks the field dirty and pending. It
                // then reports the profiling name, value and Id to OnPropertyValueChanged.
                _currentValue = value;
                _isDirty = true;
                _hasPendingChanges = true;
                OnPropertyChanged(() => CurrentValue);

                OnPropertyValueChanged(CustomProfilingFieldName, CustomProfilingFieldValue, Id);
            }
        }

        public bool IsSearchButtonVisible
        {
            get { return _isSearchButtonVisible; }
            set
            {
                _isSearchButtonVisible = value;
                OnPropertyChanged(() => IsSearchButtonVisible);
            }
        }

        #region IFormField Members

        public override void Clear()
        {
            // Goes through the setter, so clearing also marks the field dirty.
            CurrentValue = default(T);
        }

        public override Boolean IsDirty
        {
            get { return _isDirty; }
        }

        public override Boolean HasPendingChange
        {
            get { return _hasPendingChanges; }
        }

        public override void AcceptPendingChanges()
        {
            _hasPendingChanges = false;
            _isDirty = false;
        }

        public override String Validate(String propertyName)
        {
            String error = String.Empty;

            // An error is raised only for a required field whose value is null or has empty text,
            // once the field is dirty or validation is forced, and while the field is unfocused
            // unless validation is forced.
            if (IsRequired && (_isDirty || ForceValidation) && (ForceValidation || !IsFocused) &&
                (CurrentValue == null || String.IsNullOrEmpty(CurrentValue.ToString())))
            {
                error = String.Format(Resources.Error_FieldRequiredToolTip, FieldName);
                // Keeps the field dirty so that later unforced validations go on reporting the
                // error.
                _isDirty = true;
            }
            // The force flag is reset on every call, so it applies to one validation only.
            ForceValidation = false;
            Error = error;
            return error;
        }

        public override string GetKeyForFilter()
        {
            return CustomProfilingFieldValue;
        }

        protected override void MouseDown()
        {
            // Marks the field selected before the base handler runs.
            IsSelected = true;
            base.MouseDown();
        }
        #endregion
    }
}
