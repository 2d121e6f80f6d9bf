/*
 * Holds an effort duration as three integer selections (days, hours and minutes) picked from fixed
 * lists, and combines them into a TimeSpan through GetEffort. Setting any part raises
 * PropertyChanged for that part, fires EffortChanged and marks the field dirty, so a listener can
 * call GetEffort after each change. AcceptPendingChanges clears the dirty flag again. Loading,
 * clearing, defaults and filtering do nothing here, and the other form field members are plain
 * auto-properties.
 */
using System;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Forms.Interfaces;
using static TalraLio.NetCommon.Forms;
using Microsoft.Practices.Prism.Mvvm;

namespace TalraLio.Client.Forms.ViewModels
{

    /// <summary>
    /// Effort is entered as separate days, hours and minutes. IFormField is implemented directly,
    /// and most members are inert.
    /// </summary>
    public class EffortFieldViewModel : BindableBase, IEffortFieldViewModel, IFormField
    {
        public EffortFieldViewModel()
        {
            // IsEnabled starts true through its setter, so PropertyChanged is raised during
            // construction.
            IsEnabled = true;
            IsDirty = false;
            _hours = new ObservableCollection<int>();
            _minutes = new ObservableCollection<int>();
            _days = new ObservableCollection<int>();
            // The collections must exist before Initialise fills them.
            Initialise();
        }

        /// <summary>
        /// These four are plain auto-properties, so writing them raises no PropertyChanged, unlike
        /// IsEnabled.
        /// </summary>
        public bool IsAllowOtherOptionEnabled { get; set; }

        public bool IsInstructionTextEnabled { get; set; }

        public string InstructionText { get; set; }

        public bool IsAutoHeightEnabled { get; set; }

        /// <summary>
        /// Starts as an empty dictionary, so readers get a non-null value until a caller replaces
        /// it. The setter accepts null.
        /// </summary>
        private IDictionary<string, string> _controlProperties = new Dictionary<string, string>();

        /// <summary>
        /// Type starts as Effort, and its setter raises no notification.
        /// </summary>
        private ControlType _type = ControlType.Effort;


        #region Display Effort Control


        public IDictionary<string, string> ControlProperties
        {
            get
            {
                return _controlProperties;
            }
            set
            {
                _controlProperties = value;
            }
        }

        private ObservableCollection<int> _days;

        /// <summary>
        /// The list setters replace the collection without notifying bindings. A replacement list
        /// is not refilled, because Initialise runs only from the constructor.
        /// </summary>
        public ObservableCollection<int> Days
        {
            get { return _days; }
            set { _days = value; }
        }

        private ObservableCollection<int> _hours;

        public ObservableCollection<int> Hours
        {
            get { return _hours; }
            set { _hours = value; }
        }

        private ObservableCollection<int> _minutes;

        public ObservableCollection<int> Minutes
        {
            get { return _minutes; }
            set { _minutes = value; }
        }


        private void Initialise()
        {
            // A single loop fills all three lists: minutes 0 to 59, hours 0 to 23, and days 0 to
            // 50.
            for (int i = 0; i < 60; i++)
            {
                _minutes.Add(i);

                // i stops at 59, so the bounds 24 and 51 give hours 0 to 23 and days 0 to 50. A
                // bound above 60 would also need a higher loop limit.
                if (i < 24)
                {
                    _hours.Add(i);
                }

                if (i < 51)
                {
                    _days.Add(i);
                }
            }

            // Initialise runs only from the constructor, so these notifications fire before any
            // handler can be attached.
            OnPropertyChanged(() => Days);
            OnPropertyChanged(() => Hours);
            OnPropertyChanged(() => Minutes);
        }

        /// <summary>
        /// Values are not checked against the lists, so any int, including a negative one, is
        /// stored and passed to GetEffort.
        /// </summary>
        public int SelectedMinutes
        {
            get
            {
                return _selectedMinutes;
            }
            set
            {
                // Each part raises EffortChanged and marks the field dirty, even when the new
                // value is the same as the old one.
                _selectedMinutes = value;
                OnPropertyChanged(() => SelectedMinutes);
                OnEffortChanged();
                // IsDirty is set after EffortChanged, so a handler that reads IsDirty during the
                // event still sees the earlier value.
                IsDirty = true;
            }
        }

        public int SelectedHours
        {
            get
            {
                return _selectedHours;
            }
            set
            {
                _selectedHours = value;
                OnPropertyChanged(() => SelectedHours);
                OnEffortChanged();
                IsDirty = true;
            }
        }

        public int SelectedDays
        {
            get
            {
                return _selectedDays;
            }
            set
            {
                _selectedDays = value;
                OnPropertyChanged(() => SelectedDays);
                OnEffortChanged();
                IsDirty = true;
            }
        }


        /// <summary>
        /// IsRequired and Visible are plain auto-properties, and Visible starts false.
        /// </summary>
        public bool IsRequired
        {
            get;
            set;
        }

        public bool Visible
        {
            get;
            set;
        }

        private bool _isEnabled;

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

        /// <summary>
        /// Clears the flags after the host has accepted the value. Neither flag notifies bindings.
        /// </summary>
        public void AcceptPendingChanges()
        {
            HasPendingChange = false;
            IsDirty = false;
        }

        /// <summary>
        /// Only the three selection setters set this to true. AcceptPendingChanges is the only
        /// place that clears it.
        /// </summary>
        public bool IsDirty { get; private set; }

        public ControlType Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// Extreme values throw: the TimeSpan constructor raises ArgumentOutOfRangeException when
        /// the total falls outside TimeSpan's range.
        /// </summary>
        public TimeSpan GetEffort()
        {
            // TimeSpan(days, hours, minutes, seconds); for example, 2, 3, 15 gives 2.03:15:00. A
            // value outside the list ranges still normalises, so 90 minutes becomes 1:30.
            return new TimeSpan(SelectedDays, SelectedHours, SelectedMinutes, 0);
        }

        private int _selectedMinutes;

        private int _selectedHours;

        private int _selectedDays;

        #endregion

        public event EventHandler EffortChanged;

        private void OnEffortChanged()
        {
            // The null-conditional call makes a change with no subscribers do nothing. Handlers
            // get this instance as the sender and empty event args.
            EffortChanged?.Invoke(this, EventArgs.Empty);
        }

        #region IFormField Members

        /// <inheritdoc />
        public string CustomProfilingFieldName { get; set; }

        /// <inheritdoc />
        public bool IsFirstControl { get; set; }

        /// <inheritdoc />
        public string CustomProfilingFieldValue { get; private set; }

        /// <inheritdoc />
        public string DefaultValue { get; set; }

        /// <inheritdoc />
        public Guid Id { get; set; }

        /// <inheritdoc />
        public int Order { get; set; }

        /// <inheritdoc />
        public IDataProvider DataProvider { get; private set; }

        /// <summary>
        /// These are never set to true here, so the effort always reports no pending change.
        /// </summary>
        public bool HasPendingChange { get; private set; }

        /// <inheritdoc />
        public int ControlIndex { get; set; }

        /// <inheritdoc />
        public bool IsFocused { get; set; }

        /// <inheritdoc />
        public string AutomationId { get; set; }

        /// <inheritdoc />
        public string FieldName { get; set; }

        /// <inheritdoc />
        public bool IsReadOnly { get; set; }

        /// <inheritdoc />
        public void Update(Guid userId)
        {
        }

        /// <inheritdoc />
        public void LoadFieldData()
        {
        }

        /// <inheritdoc />
        public void Update(string parentValue)
        {
        }

        /// <inheritdoc />
        public void Clear()
        {
        }

        /// <inheritdoc />
        public void Revalidate()
        {
        }

        /// <summary>
        /// Error is a plain property that no code here writes, and Validate does not read it.
        /// </summary>
        public string Error { get; set; }

        /// <inheritdoc />
        public string Validate(string propertyName)
        {
            // Effort never reports a validation error.
            return string.Empty;
        }

        public bool SaveRecentValue { get; set; }

        public event SetPropertyValueDelegate SetPropertyValue;

        public event GetPropertyValueDelegate GetPropertyValue;

        /// <summary>
        /// Returns an empty string, so this field adds no key when child fields are filtered.
        /// </summary>
        public string GetKeyForFilter()
        {
            return string.Empty;
        }

        public Action<bool> UpdateChildFields { get; set; }

        public Guid? ParentId { get; set; }

        public IFormField ParentField { get; set; }

        /// <summary>
        /// ChildFields starts null, so callers must check it before iterating.
        /// </summary>
        public List<IFormField> ChildFields { get; set; }

        public Guid? SourceId { get; set; }
        /// <summary>
        /// No default is applied: DefaultValue is stored but never read, so each selection starts
        /// at 0 until it is set.
        /// </summary>
        public void SetDefaultIfNecessary(bool forceUpdate = false)
        {

        }

        public bool IsMatterFieldEnabled { get; set; }

        public bool IsFreeText { get; set; }

        public Guid? FilterControlId { get; set; }

        #endregion
    }
}
