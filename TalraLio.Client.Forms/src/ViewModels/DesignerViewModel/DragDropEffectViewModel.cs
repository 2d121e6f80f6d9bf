/*
 * Holds one value of type T for a drag-and-drop effect field in the designer. LoadFieldData fills
 * the value from GetInitialValue or, failing that, from the string DefaultValue, without touching
 * the change flags. Every assignment through CurrentValue sets the dirty and pending flags, and
 * AcceptPendingChanges clears both. Validate reads those flags to decide whether a required-field
 * error appears.
 */
using System;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Properties;
using System.Diagnostics.CodeAnalysis;
namespace TalraLio.Client.Forms.ViewModels.DesignerViewModel
{
    /// <summary>
    /// Field view model used for the drag and drop effects in the Form Designer.
    /// </summary>
     [ExcludeFromCodeCoverage]
    public partial class DragDropEffectViewModel<T>: FieldViewModelBase<T>
    {
        protected bool _hasPendingChanges;
        protected bool _isDirty;
        protected T _currentValue;
        
        public DragDropEffectViewModel(IDataProvider dataProvider)
            : base(dataProvider)
        {
          
        }

        public override string CustomProfilingFieldValue
        {
            get
            {
                // A null value gives an empty string, which GetKeyForFilter and
                // OnPropertyValueChanged then receive.
                return _currentValue != null ? _currentValue.ToString() : string.Empty;
            }
        }

        public override bool IsDirty
        {
            get { return _isDirty; }
        }

        public override bool HasPendingChange
        {
            get { return _hasPendingChanges; }
        }

        /// <summary>
        /// Unlike SingleItemFieldViewModel, this also clears the dirty flag.
        /// </summary>
        public override void AcceptPendingChanges()
        {
            _hasPendingChanges = false;
            _isDirty = false;
        }

        public override void LoadFieldData()
        {
            _currentValue = GetInitialValue();
            // The default is used only when the loaded value is null and a default exists.
            if (_currentValue == null && !string.IsNullOrEmpty(DefaultValue))
            {
                if (typeof(T) == typeof(bool))
                {
                    // "1" becomes "true" and any other text "false". The converted value targets
                    // typeof(T) itself, not an underlying nullable type.
                    DefaultValue = DefaultValue == "1" ? "true" : "false";
                }
                _currentValue = (T)Convert.ChangeType(DefaultValue, typeof(T));
            }

            // Writing the field directly keeps loading from marking the field dirty or pending and
            // from raising OnPropertyValueChanged.
            OnPropertyChanged(() => CurrentValue);
        }
        
        public override T CurrentValue
        {
            get { return _currentValue; }
            set
            {
                // Any assignment, even to null or default, marks the field dirty and pending.
                _currentValue = value;
                _isDirty = true;
                _hasPendingChanges = true;
                OnPropertyChanged(() => CurrentValue);
                OnPropertyValueChanged(CustomProfilingFieldName, CustomProfilingFieldValue, Id);
            }
        }

        public override string Validate(string propertyName)
        {
            var error = string.Empty;

            // Same rules as SingleItemFieldViewModel, except that whitespace-only text counts as a
            // value here.
            if (IsRequired)
            {
                // For example, a required, untouched and unforced field that is empty gets no
                // error.
                if (_isDirty || ForceValidation)
                {
                    if (ForceValidation || !IsFocused)
                    {
                        if (CurrentValue == null || string.IsNullOrEmpty(CurrentValue.ToString()))
                        {
                            error = string.Format(Resources.Error_FieldRequiredToolTip, FieldName);
                            // Setting dirty keeps the error shown on later unforced checks.
                            _isDirty = true;
                        }
                    }
                }
            }

            // Resetting here makes each forced check apply to one call only.
            ForceValidation = false;
            Error = error;

            return error;
        }

         public override void Clear()
         {
            // Going through the setter marks the field dirty, so a cleared required field reports
            // its error once unfocused.
            CurrentValue = default(T); //default Value
         }

         public override string GetKeyForFilter()
         {
             return CustomProfilingFieldValue;
         }
   
    }
}
