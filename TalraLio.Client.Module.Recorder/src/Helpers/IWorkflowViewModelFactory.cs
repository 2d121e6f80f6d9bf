using System.Collections.Generic;
using System.Collections.ObjectModel;
using TalraLio.Client.API.Model;
using TalraLio.Client.Models;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    /// <summary>
    /// Provides factory methods for the IWorkflowViewModel and IWorkflowStepViewModel
    /// classes allowing the Workflows tree view to be built using view model instances.
    /// </summary>
    public interface IWorkflowViewModelFactory
    {
        /// <summary>
        /// Returns an ObservableCollection containing a viewmodel version of the IWorkflowViewModel/
        /// IWorkflowStepViewModel passed in.
        /// </summary>
        /// <param name="workflows">The workflow(s) to construct viewmodels from.</param>
        /// <returns>An observable collection containing the root workflows.</returns>
        ObservableCollection<IWorkflowViewModel> CreateCollection(ICollection<Workflow> workflows);

        /// <summary>
        /// Given a workflow step, create a view model representation.
        /// </summary>
        /// <param name="step">The workflow step to create a workflow step view model instance for.</param>
        /// <returns>A workflow step view model instance.</returns>
        IWorkflowStepViewModel CreateStep(WorkflowStep step);
    }
}
