namespace TalraLio.Client.Forms.DataProviders
{
    using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
    using TalraLio.Client.Forms.DataProviders.Interfaces;
    using TalraLio.NetCommon;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TalraLio.Client.API.Model;
    using TalraLio.Client.Common.Infrastructure.Forms;

    /// <summary>
    /// Turns workflow data from a shared work-data source into form field options. Requests are
    /// forwarded to that source, and when it reports data, the handler filters out unsupported
    /// workflow ids, sorts by SortOrder and raises DataReceived with converted options.
    /// </summary>
    public class WorkflowDataProvider : IDataProvider
    {
        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event Action<IEnumerable<FormFieldOption>> DataReceived = c => { };
        private readonly IWorkDataProvider _workDataProvider;

        /// <summary>
        /// Public and mutable. Because filtering runs lazily, ids added here before subscribers
        /// enumerate the options are still excluded.
        /// </summary>
        public readonly ICollection<Guid> UnsupportedWorkflows = new List<Guid> { PelriRo.Workflows.CustomDestination };

        public WorkflowDataProvider(IWorkDataProvider workDataProvider)
        {
            this._workDataProvider = workDataProvider;
            // Subscribed in the constructor, so this provider receives every data notification
            // from the source, including ones it did not request.
            _workDataProvider.WorkDataAvailable += OnWorkDataAvailable;
        }

        public void RequestData()
        {
            this._workDataProvider.RequestData();
        }

        public void RequestDataForUser(Guid userId)
        {
            this._workDataProvider.RequestDataForUser(userId);
        }

        private static IEnumerable<FormFieldOption> ConvertToFieldOptions(IEnumerable<Workflow> workflows)
        {
            // Name is used for both the display text and the value. First throws
            // InvalidOperationException for a workflow with no initial step, and because Select is
            // lazy, that happens when a subscriber enumerates the options.
            return workflows.Select(
                x =>
                    new WorkflowFormFieldOption()
                        {
                            Id = x.Id,
                            DisplayName = x.Name,
                            Value = x.Name,
                            SortOrder = x.SortOrder,
                            InitialStepId = x.WorkflowSteps.First(s => s.IsInitial).StepId
                        });
        }

        private void OnWorkDataAvailable(WorkData workData)
        {
           // The result is passed on as an unevaluated query: the filter, sort and conversion run
           // each time a subscriber enumerates it.
           DataReceived(WorkflowDataProvider.ConvertToFieldOptions(workData.Workflows.Where(w => !UnsupportedWorkflows.Contains(w.Id)).OrderBy(y => y.SortOrder)));
        }

        public void RequestData(string parentValue)
        {
            throw new NotSupportedException();
        }
    }
}
