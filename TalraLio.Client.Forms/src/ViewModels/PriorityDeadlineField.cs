namespace TalraLio.Client.Forms.ViewModels
{
    using System;
    using System.Linq;
    using TalraLio.Client.Common.Infrastructure.Extensions;
    using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
    using TalraLio.Client.Common.Infrastructure.Forms;
    using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
    using TalraLio.Client.Common.Infrastructure.Wrappers;
    using TalraLio.Client.Common.UI.DatePicker.Interfaces;
    using TalraLio.Client.Forms.Interfaces;
    using TalraLio.NetCommon;
    using DevExpress.Mvvm.Native;

    /// <summary>
    /// Used to capture and interact with the Deadline field.
    /// </summary>
    public class PriorityDeadlineField : PrioritiesFieldViewModel, IPriorityDeadlineField
    {
        /// <summary>
        /// The allow deadline removal.
        /// </summary>
        private bool _allowDeadlineRemoval;

        /// <summary>
        /// The is deadline.
        /// </summary>
        private bool _isDeadline;

        /// <summary>
        /// The enable deadline selection.
        /// </summary>
        private bool _enableDeadlineSelection;

        /// <summary>
        /// The is enabled.
        /// </summary>
        private bool _isEnabled;

        /// <summary>
        /// Gets or sets the callback for when the deadline is updated.
        /// </summary>
        public Action<DateTime?> DeadlineUpdated { get; set; } = _ => { };

        /// <summary>
        /// Initializes a new instance of the <see cref="PriorityDeadlineField"/> class.
        /// </summary>
        /// <param name="datePickerViewModel">The date picker view model.</param>
        /// <param name="dateTimeWrapper">The date time wrapper.</param>
        /// <param name="priorityDataProvider">The priority data provider.</param>
        public PriorityDeadlineField(
            IDatePickerViewModel datePickerViewModel,
            IDateTimeWrapper dateTimeWrapper,
            IDataProvider priorityDataProvider)
            : base(datePickerViewModel, dateTimeWrapper, priorityDataProvider)
        {
        }

        /// <summary>
        /// Gets a value indicating whether the deadline matched.
        /// </summary>
        public bool DeadlineMatched
        {
            get;
            private set;
        } = false;

        /// <summary>
        /// Gets the current deadline date.
        /// </summary>
        public DateTime? CurrentDeadline =>
            this.SelectedItem?.EscalateType == EscalateType.DueBy ? this.DatePicker.SelectedDateTime.ToUniversalTime() : (DateTime?)null;

        /// <summary>
        /// Selects the deadline.
        /// </summary>
        /// <param name="priorityId">The priority identifier.</param>
        /// <param name="deadline">The deadline.</param>
        public void SelectDeadline(Guid priorityId, DateTime? deadline)
        {
            // The priority is chosen before the date, so the date goes into the picker of the item
            // just selected.
            this.SetItemByOptionId(priorityId);
            if (deadline.HasValue)
            {
                // Deadlines arrive in UTC and the picker works in local time; the value goes back
                // to UTC in CurrentDeadline.
                this.DatePicker.SelectedDateTime = deadline.Value.ToLocalTime();
                this.IsShowingCalendar = false;
                this.IsShowingPopup = false;
            }

            // The result is accepted at once, so loading a saved deadline does not show up as a
            // pending edit.
            this.AcceptPendingChanges();
        }

        /// <summary>
        /// Removes the deadline.
        /// </summary>
        public void RemoveDeadline()
        {
            // Reloading the field data returns it to its initial state, which drops the chosen
            // deadline.
            this.LoadFieldData();
        }

        /// <inheritdoc/>
        protected override void OnDataReceived(System.Collections.Generic.IEnumerable<FormFieldOption> options)
        {
            base.OnDataReceived(options);
            // Newly received items are created selectable, so the stored removal setting is
            // applied to them again.
            this.AllowDeadlineRemoval(this._allowDeadlineRemoval);
        }

        /// <summary>
        /// Allow the user to remove the deadline.
        /// </summary>
        /// <param name="allow">if set to <c>true</c> [allow].</param>
        public void AllowDeadlineRemoval(bool allow)
        {
            lock (this._itemsLock)
            {
                // Due-by items stay selectable whatever the setting; only the other priorities are
                // blocked when removal is not allowed.
                this.Items.ForEach(x => x.IsSelectable = allow || x.EscalateType == EscalateType.DueBy);
            }

            // Stored so the rule can be applied again when items are reloaded.
            this._allowDeadlineRemoval = allow;
        }

        /// <inheritdoc/>
        protected override void OnDateSelected(DateTime? date)
        {
            base.OnDateSelected(date);

            if (this.SelectedItem?.EscalateType == EscalateType.DueBy)
            {
                this.DeadlineUpdated?.Invoke(date?.ToUniversalTime());
                // A date the user picked is no longer the one set by SetDeadline.
                this.DeadlineMatched = false;
            }
            else
            {
                // Choosing a date under a priority that is not due-by tells listeners there is no
                // deadline.
                this.DeadlineUpdated?.Invoke(null);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this field acts as a Deadline.
        /// </summary>
        public bool IsDeadline
        {
            get => this._isDeadline;
            set
            {
                this._isDeadline = value;
                this.DatePicker.IsDeadline = value;
                this.OnPropertyChanged(() => this.IsDeadline);
                // IsEnabled depends on this flag, so its binding has to refresh as well.
                this.OnPropertyChanged(() => this.IsEnabled);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can select a deadline from this field.
        /// </summary>
        public bool EnableDeadlineSelection
        {
            get => this._enableDeadlineSelection;
            set
            {
                this._enableDeadlineSelection = value;
                this.OnPropertyChanged(() => this.EnableDeadlineSelection);
                this.OnPropertyChanged(() => this.IsEnabled);
            }
        }

        /// <summary>
        /// Sets the deadline.
        /// </summary>
        /// <param name="deadline">The deadline.</param>
        public void SetDeadline(DateTime deadline)
        {
            // The default due-by item is preferred, then the first due-by item. With neither, the
            // current selection stays, and the date is applied only if that selection is already
            // due-by.
            if (this.Items.Any(x => x.IsDefaultDueBy))
            {
                this.SelectedItem = this.Items.First(x => x.IsDefaultDueBy);
            }
            else if (this.Items.Any(x => x.EscalateType == EscalateType.DueBy))
            {
                this.SelectedItem = this.Items.First(x => x.EscalateType == EscalateType.DueBy);
            }

            if (this.SelectedItem?.EscalateType == EscalateType.DueBy)
            {
                this.DatePicker.SelectedDateTime = deadline.ToLocalTime();
                this.IsShowingCalendar = false;
                this.IsShowingPopup = false;
                // Marks the date as set from outside; the next date the user picks clears this.
                this.DeadlineMatched = true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PriorityDeadlineField"/> is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        public override bool IsEnabled
        {
            // A field that is not a deadline follows only _isEnabled; a deadline field also needs
            // deadline selection to be enabled.
            get => this._isEnabled && ((this._enableDeadlineSelection && this._isDeadline) || !this._isDeadline);
            set
            {
                this._isEnabled = value;
                this.OnPropertyChanged(() => this.IsEnabled);
            }
        }
    }
}
