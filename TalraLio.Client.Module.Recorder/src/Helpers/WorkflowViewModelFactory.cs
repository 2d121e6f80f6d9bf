/*
 * Builds view models for workflows and single workflow steps.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Models;
using TalraLio.Client.Infrastructure;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    public class WorkflowViewModelFactory : IWorkflowViewModelFactory
    {
        public ObservableCollection<IWorkflowViewModel> CreateCollection(ICollection<Workflow> workflows)
        {
            // Sorted by ascending SortOrder; OrderBy is stable, so equal values keep their input
            // order, and ToList materialises the sequence for ConvertAll.
            return new ObservableCollection<IWorkflowViewModel>(
                workflows
                    .OrderBy(x => x.SortOrder)
                    .ToList()
                    .ConvertAll(x => new WorkflowViewModel(x)));
        }

        public IWorkflowStepViewModel CreateStep(WorkflowStep step)
        {
            return new WorkflowStepViewModel(step);
        }
    }
}
