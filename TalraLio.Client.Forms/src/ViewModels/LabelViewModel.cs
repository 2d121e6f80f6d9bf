/*
 * Read-only text label form field: its value comes only from DefaultValue, it never reports itself
 * dirty or pending, and loading, clearing and accepting changes do nothing.
 */
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.Common.Infrastructure.Forms;


namespace TalraLio.Client.Forms.ViewModels
{

    public class LabelViewModel : FieldViewModelBase<string>
    {
        private string _currentValue;

        /// <summary>
        /// Passes null to the base constructor; a label needs no data source because its text comes
        /// only from DefaultValue.
        /// </summary>
        public LabelViewModel() : base(null)
        {
        }

        /// <summary>
        /// Returns an empty string whatever the label shows, so the label's text is never exposed
        /// as a field value.
        /// </summary>
        public override string CustomProfilingFieldValue
        {
            get
            {
                return string.Empty;
            }
        }

        public override bool IsDirty
        {
            get
            {
                return false;
            }
        }

        public override bool HasPendingChange
        {
            get
            {
                return false;
            }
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
            // Copies DefaultValue on every call regardless of forceUpdate, raising PropertyChanged
            // for CurrentValue each time.
            CurrentValue = DefaultValue;
        }

        public override string CurrentValue
        {
            get
            {
                return _currentValue;
            }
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
