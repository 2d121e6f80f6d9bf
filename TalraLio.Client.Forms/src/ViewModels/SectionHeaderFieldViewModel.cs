/*
 * Text-only field used for a section heading. It passes a null data provider to the base, is never
 * dirty or pending, never reports a validation error, and has empty filter and profiling values.
 * Its text comes from DefaultValue, which is copied into CurrentValue whenever
 * SetDefaultIfNecessary runs.
 */
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Forms.Interfaces;

namespace TalraLio.Client.Forms.ViewModels
{
    public class SectionHeaderFieldViewModel : FieldViewModelBase<string>, ISectionHeaderFieldViewModel
    {
        public SectionHeaderFieldViewModel()
            : base(null)
        {
        }

        public override string CustomProfilingFieldValue
        {
            get { return string.Empty; }
        }

        public override bool IsDirty
        {
            get { return false; }
        }

        public override bool HasPendingChange
        {
            get { return false; }
        }

        public override void AcceptPendingChanges()
        {
        }

        public override void LoadFieldData()
        {
        }

        public override void Clear()
        {
        }

        public override string GetKeyForFilter()
        {
            return string.Empty;
        }

        public override void SetDefaultIfNecessary(bool forceUpdate = false)
        {
            // Copies unconditionally and ignores forceUpdate, so a later call overwrites any text
            // set in between.
            CurrentValue = DefaultValue;
        }

        private string _currentValue;
        public override string CurrentValue
        {
            get { return _currentValue; }
            // Raises a change notification on every set, even for an equal value, with no dirty or
            // pending tracking.
            set
            {
                _currentValue = value;
                OnPropertyChanged(() => CurrentValue);
            }
        }        

        public override string Validate(string propertyName)
        {
            return string.Empty;
        }

    }
}
