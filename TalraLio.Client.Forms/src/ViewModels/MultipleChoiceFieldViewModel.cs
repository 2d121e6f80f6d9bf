/*
 * Adds dirty and pending-change tracking and validation gating to string-valued fields that offer
 * a set of options. OnChange marks the field dirty and, by default, pending. AcceptPendingChanges
 * clears both flags. IsValidationEnabled stays false until AcceptPendingChanges runs or an option
 * raises OnValueChanged, so derived validation can stay quiet before that. OnValueChanged also
 * clears focus, which lets the base class refresh child fields.
 */
using System;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Forms.Interfaces;
using Microsoft.Practices.Prism.Mvvm;

namespace TalraLio.Client.Forms.ViewModels
{
    public abstract class MultipleChoiceFieldViewModel : FieldViewModelBase<string>
    {
        protected MultipleChoiceFieldViewModel(IDataProvider dataProvider) : base(dataProvider)
        {

        }

        /// <summary>
        /// Only the control marked first takes focus; other controls are left as they are.
        /// </summary>
        public void SetFocus()
        {
            if (IsFirstControl)
            {
                IsFocused = true;
            }
        }

        protected readonly object _itemsLock = new object();

        private bool _isValidationEnabled;
        private bool _editEnabled;
        private bool _isTextTrimmed;
        private bool _isDirty;
        private bool _hasPendingChange;

        public override bool IsDirty
        {
            get { return _isDirty; }
        }

        public override bool HasPendingChange
        {
            get { return _hasPendingChange; }
        }

        protected bool IsValidationEnabled
        {
            get { return _isValidationEnabled; }
        }

        /// <summary>
        /// Clears the dirty and pending flags and turns validation on.
        /// </summary>
        public override void AcceptPendingChanges()
        {
            _hasPendingChange = false;
            _isDirty = false;
            _isValidationEnabled = true;
        }

        public bool EditEnabled
        {
            get { return _editEnabled; }
            set
            {
                _editEnabled = value;
                OnPropertyChanged(() => EditEnabled);
            }
        }

        public bool IsTextTrimmed
        {
            get { return _isTextTrimmed; }
            protected set
            {
                _isTextTrimmed = value;
                OnPropertyChanged(() => IsTextTrimmed);
            }
        }

        public bool AllowMultipleSelection { get; set; }

        /// <summary>
        /// Always marks the field dirty; passing false records the change without marking it
        /// pending.
        /// </summary>
        protected void OnChange(bool hasPendingChange = true)
        {
            _isDirty = true;
            if (hasPendingChange)
            {
                _hasPendingChange = true;
            }
        }

        /// <summary>
        /// Handles a value change raised by an option. It first clears focus, which refreshes child
        /// fields if a value was written since the last focus change, and then enables validation.
        /// </summary>
        protected void OnValueChanged(object sender, System.EventArgs e)
        {
            IsFocused = false;

            _isValidationEnabled = true;
            FormFieldOption value = sender as FormFieldOption;

            if (value?.Value != null)
            {
                // An option whose value contains the "other" marker has its free-text entry
                // enabled exactly while it is selected.
                if (value.Value.Contains(NetCommon.Forms.OtherOptionIdentifier))
                {
                    value.IsOtherOptionEnabled = value.IsSelected;
                }
            }

            // Validates the whole field with an empty property name; the returned message is not
            // used here.
            Validate(string.Empty);
        }

        public bool IsSorted { get; set; }
    }
}
