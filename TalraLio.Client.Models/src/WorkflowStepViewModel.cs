/*
 * Wraps a workflow step for binding. The constructor builds one state view-model for each of the
 * step's states in display order and decides once whether the step is a delivery step.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using TalraLio.Client.API.Model;

using Microsoft.Practices.Prism.Mvvm;

namespace TalraLio.Client.Models
{
    public class WorkflowStepViewModel : BindableBase, IWorkflowStepViewModel
    {
        #region Members

        private readonly WorkflowStep _step;
        private ObservableCollection<IWorkflowStateViewModel> _availableStates;

        #endregion Members

        #region Properties

        /// <summary>
        /// Get-only, so it is fixed by the option bits read in the constructor.
        /// </summary>
        public bool DeliveryStep { get; }
        #endregion Properties

        #region Constructor

        public WorkflowStepViewModel(WorkflowStep step)
        {
            _step = step;
            AvailableStates = new ObservableCollection<IWorkflowStateViewModel>();
            // OrderBy on a bool puts false before true, so states with a nonzero sort order come
            // first, in ascending order, and states with sort order 0 come last. Example: 0, 2, 1
            // becomes 1, 2, 0.
            foreach (var state in _step.WorkflowStates.OrderBy(state => state.SortOrder == 0).ThenBy(state => state.SortOrder))
            {
                AvailableStates.Add(new WorkflowStateViewModel(state));
            }

            // True only when the delivery-step bit is set; any other option bits are ignored.
            DeliveryStep = ((WorkflowStepOptions)_step.Options & WorkflowStepOptions.DeliveryStep) == WorkflowStepOptions.DeliveryStep;
        }

        #endregion Constructor

        #region Public Properties

        public Guid Id => _step.StepId;

        public ObservableCollection<IWorkflowStateViewModel> AvailableStates
        {
            get { return _availableStates; }
            set
            {
                _availableStates = value;
                OnPropertyChanged(() => AvailableStates);
            }
        }

        #endregion Public Properties
    }
}
