/*
 * Holds a work type's settings in a flat, settable form. The constructor copies them from the API
 * WorkType and takes the default priority and workflow from its IWR part when that part is
 * present. CreateEmptyWorkType returns a placeholder with an empty id. The priority and workflow
 * id setters store Guid.Empty as null, so callers only need to test for null.
 */
using System;

using TalraLio.Client.API.Model.Profiling;

namespace TalraLio.Client.Models
{
    public class WorkTypeViewModel : IWorkTypeViewModel
    {
        #region Members

        private Guid? _priorityId;
        private Guid? _workflowId;

        #endregion Members

        /// <summary>
        /// Leaves every property at its default; CreateEmptyWorkType fills it through an object
        /// initializer.
        /// </summary>
        public WorkTypeViewModel() { }

        public WorkTypeViewModel(WorkType workType)
        {
            Id = workType.Id;
            Name = workType.Name;
            Disabled = workType.Disabled;
            FormId = workType.FormId;
            // The enum is stored as its underlying int value.
            Usage = (int)workType.Usage;
            // When IWR is null, the null-conditional operator makes this and the next three
            // defaults null.
            PriorityId = workType.IWR?.DefaultPriorityId;
            WorkflowId = workType.IWR?.DefaultWorkflowId;
            PriorityName = workType.IWR?.DefaultPriorityName;
            WorkflowName = workType.IWR?.DefaultWorkflowName;
            DeadlineManagement = workType.DeadlineManagement;
            Filename = workType.Filename;
        }

        #region Public Properties

        public Guid Id { get; set; }

        public string Name { get; set; }

        public bool Disabled { get; set; }

        public Guid? FormId { get; set; }

        public int Usage { get; set; }

        public bool DeadlineManagement { get; set; }

        public Guid? PriorityId
        {
            get { return _priorityId; }
            // Example: assigning Guid.Empty stores null, assigning null stays null, and any other
            // guid is stored unchanged. The workflow id setter below follows the same rule.
            set { _priorityId = (value.HasValue && value != Guid.Empty) ? value : null; }
        }

        public Guid? WorkflowId
        {
            get { return _workflowId; }
            set { _workflowId = (value.HasValue && value != Guid.Empty) ? value : null; }
        }

        public string WorkflowName { get; set; }

        public string PriorityName { get; set; }

        public string Filename { get; set; }

        #endregion Public Properties

        #region Public Static Methods

        /// <summary>
        /// The names are empty strings rather than null. DeadlineManagement is not set here, so it
        /// stays false.
        /// </summary>
        public static WorkTypeViewModel CreateEmptyWorkType()
        {
            return new WorkTypeViewModel
            {
                Id = Guid.Empty,
                Name = string.Empty,
                Disabled = false,
                FormId = null,
                Usage = 1,
                PriorityId = null,
                WorkflowId = null,
                PriorityName = string.Empty,
                WorkflowName = string.Empty,
                Filename = string.Empty
            };
        }
        #endregion
    }
}
