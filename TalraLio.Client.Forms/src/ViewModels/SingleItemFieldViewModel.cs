/*
 * Base for fields holding one value of type T, with a dirty flag and a pending-change flag tracked
 * alongside it. Loading and defaulting write the backing field directly, converting DefaultValue
 * text to T. They raise a change notification but do not mark the field dirty or pending, because
 * only the CurrentValue setter sets those flags and reports the new value. Validate flags a blank
 * required field only once it is dirty or validation is forced, and AcceptPendingChanges clears
 * the pending flag but never the dirty one.
 */
using System;
using System.Linq;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Properties;

namespace TalraLio.Client.Forms.ViewModels
{
    public class SingleItemFieldViewModel<T> : FieldViewModelBase<T>, ISingleItemFieldViewModel<T>
    {
        protected bool _hasPendingChanges;
        protected bool _isDirty;
        protected T _currentValue;

        public SingleItemFieldViewModel(IDataProvider dataProvider)
            : base(dataProvider)
        {
        }

        public override void LoadFieldData()
        {
            _currentValue = GetInitialValue();
            if (_currentValue == null && !string.IsNullOrEmpty(DefaultValue))
            {
                if (typeof(T) == typeof(bool))
                {
                    DefaultValue = DefaultValue == "1" ? "true" : "false";
                }
                // Nullable types are unwrapped first because Convert.ChangeType cannot target
                // Nullable<T>; for example, with int? the text "42" converts to int 42, which then
                // casts to int?.
                _currentValue = (T)Convert.ChangeType(DefaultValue, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
            }

            OnPropertyChanged(() => CurrentValue);
            UpdateChildOptions();
        }

        public override void SetDefaultIfNecessary(bool forceUpdate = false)
        {
            // For a non-nullable value type _currentValue is never null, so only forceUpdate lets
            // the default replace it.
            if ((_currentValue == null || forceUpdate) && !string.IsNullOrEmpty(DefaultValue))
            {


                if (typeof (T) == typeof (bool)) //takes into account booleans.
                {
                    // Normalises the stored DefaultValue itself: "1" or "true" becomes "true",
                    // while "0" or "yes" becomes "false".
                    DefaultValue = DefaultValue == "1" || DefaultValue == "true" ? "true" : "false";
                }
                if (!string.IsNullOrEmpty(DefaultValue))
                {
                    var type = Nullable.GetUnderlyingType(typeof (T)); //Works because typeof(T) is Nullable ex:Nullable<System.Int32>. Nullable<System.Int32>.GetUnderlyingType returns System.Int32
                    if (type != null)
                    {
                        _currentValue = (T)Convert.ChangeType(DefaultValue, type);
                        OnPropertyChanged(() => CurrentValue);
                    }
                    else
                    {
                        _currentValue =  (T)Convert.ChangeType(DefaultValue, typeof(T)); //This is Generic type Conversion from String to T
                        OnPropertyChanged(() => CurrentValue);
                    }
                }
                
                

            }
        }

        public override string CustomProfilingFieldValue
        {
            get
            {
                return _currentValue != null ? _currentValue.ToString() : string.Empty;
            }
        }

        public override T CurrentValue
        {
            get { return _currentValue; }
            set
            {
                // Setting null or empty text leaves the dirty flag as it was rather than clearing
                // it.
                if (value != null && !string.IsNullOrEmpty(value.ToString()))
                    _isDirty = true;

                _currentValue = value;
                _hasPendingChanges = true;
                OnPropertyChanged(() => CurrentValue);
                // Every set, even to the same value, marks a pending change and reports the
                // profiling value along with Id.
                OnPropertyValueChanged(CustomProfilingFieldName, CustomProfilingFieldValue, Id);

            }
        }

        public override void Clear()
        {
            // Goes through the setter, so it marks a pending change; for int the default 0 prints
            // as "0" and marks the field dirty, while for string the default null leaves the dirty
            // flag unchanged.
            CurrentValue = default(T); //default Value
        }

        public override bool IsDirty
        {
            get { return _isDirty; }
        }

        public override bool HasPendingChange
        {
            get { return _hasPendingChanges; }
        }

        public override void AcceptPendingChanges()
        {
            _hasPendingChanges = false;
        }

        public override string Validate(string propertyName)
        {
            var error = string.Empty;

            if (IsRequired)
            {
                if (ForceValidation || !IsFocused)
                {
                    if (_isDirty || ForceValidation)
                    {
                        if (CurrentValue == null || string.IsNullOrWhiteSpace(CurrentValue.ToString()))
                        {
                            if (IsDirty || ForceValidation)
                            {
                                error = string.Format(Resources.Error_FieldRequiredToolTip, FieldName);
                                // Marks the field dirty, so a forced failure keeps being reported
                                // on later, unforced checks.
                                _isDirty = true;
                            }
                        }
                    }
                }
            }

            // A forced validation applies to this one call only.
            ForceValidation = false;
            Error = error;

            return error;
        }

        public override string GetKeyForFilter()
        {
            return CustomProfilingFieldValue;
        }
    }
}
