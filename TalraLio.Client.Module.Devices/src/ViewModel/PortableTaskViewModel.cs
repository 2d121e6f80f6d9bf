using TalraLio.Client.Module.Devices.Model;
using TalraLio.Client.Module.Devices.ViewModel;
using System;
using Microsoft.Practices.Prism.Mvvm;

namespace TalraLio.Client.Module.Devices.ViewModel
{
    /// <summary>
    /// Edits write straight through to the wrapped task; only Import and IsDueBy are held in this
    /// view model.
    /// </summary>
    public class PortableTaskViewModel : BindableBase, IPortableTaskViewModel
    {
        /// <summary>
        /// Gets or sets the portable task.
        /// </summary>
        /// <value>
        /// The portable task.
        /// </value>
        public IPortableTask PortableTask { get; private set; }

        /// <summary>
        /// Whether the task is picked for import; kept only here, not on the task.
        /// </summary>
        private bool _import;

        public PortableTaskViewModel(IPortableTask portableTask)
        {
            PortableTask = portableTask;
        }

        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public int Index { get { return PortableTask.Index; } }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title
        {
            get { return PortableTask.Title; }
            set
            {
                // Raises PropertyChanged on every set, even when the title is unchanged.
                PortableTask.Title = value;
                OnPropertyChanged(() => Title);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is import.
        /// </summary>
        /// <value>
        /// <c>true</c> if import; otherwise, <c>false</c>.
        /// </value>
        public bool Import
        {
            get { return _import; }
            set
            {
                if (_import != value)
                {
                    _import = value;
                    OnPropertyChanged(() => Import);
                }
            }
        }

        private bool _isDueBy;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is due by.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is due by; otherwise, <c>false</c>.
        /// </value>
        public bool IsDueBy
        {
            get { return _isDueBy; }
            set
            {
                if (_isDueBy != value)
                {
                    _isDueBy = value;
                    OnPropertyChanged(() => IsDueBy);
                }
            }
        }

        /// <summary>
        /// Sets the due by date.
        /// </summary>
        /// <param name="date">The date.</param>
        public void SetDueByDate(DateTime? date)
        {
            // Goes through RequiredBy so the same UTC conversion and notifications apply.
            RequiredBy = date;
        }

        /// <summary>
        /// Gets or sets the selected workflow.
        /// </summary>
        /// <value>
        /// The selected workflow.
        /// </value>
        public Guid SelectedWorkflow
        {
            get { return PortableTask.Workflow; }
            set
            {
                // Workflow, priority and work type notify only on a real change.
                if (PortableTask.Workflow != value)
                {
                    PortableTask.Workflow = value;
                    OnPropertyChanged(() => SelectedWorkflow);
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected priority.
        /// </summary>
        /// <value>
        /// The selected priority.
        /// </value>
        public Guid SelectedPriority
        {
            get { return PortableTask.Priority; }
            set
            {
                if (PortableTask.Priority != value)
                {
                    PortableTask.Priority = value;
                    OnPropertyChanged(() => SelectedPriority);
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected work type.
        /// </summary>
        /// <value>
        /// The selected work type.
        /// </value>
        public Guid SelectedWorktype
        {
            get { return PortableTask.Worktype; }
            set
            {
                if (PortableTask.Worktype != value)
                {
                    PortableTask.Worktype = value;
                    OnPropertyChanged(() => SelectedWorktype);
                }
            }
        }

        /// <summary>
        /// Gets or sets the required by date and time.
        /// </summary>
        /// <value>
        /// The required by.
        /// </value>
        public DateTime? RequiredBy
        {
            get
            {
                // The task holds the due date in UTC; the getter shows it in local time. For
                // example, 14:00 UTC reads as 16:00 on a machine at UTC+2.
                var date = PortableTask.RequiredBy;
                if (!date.HasValue)
                {
                    date = null;
                }
                else
                {
                    date = PortableTask.RequiredBy;
                }

                return date == null ? (DateTime?)null : date.Value.ToLocalTime();
            }
            set
            {
                // Converted back to UTC before storing; null clears the due date. A value of
                // unspecified kind is treated as local time by ToUniversalTime.
                PortableTask.RequiredBy = value == null ? (DateTime?)null : value.Value.ToUniversalTime();
                OnPropertyChanged(() => SelectedPriority);
                OnPropertyChanged(() => RequiredBy);
            }
        }
    }
}
