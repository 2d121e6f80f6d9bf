using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    /// <summary>
    /// Represents a specific workflow step
    /// <remarks>Represents the 'Verbatim Data' workflow step of the 'Dictation' workflow</remarks>
    /// </summary>
    [Serializable]
    [Table("WorkflowSteps")]
    public class WorkflowStep : BaseModel
    {
        /// <summary>
        /// Only WorkflowStepStates is created here. Workflow and LanguageText stay null until they
        /// are assigned or loaded.
        /// </summary>
        public WorkflowStep()
        {
            WorkflowStepStates = new List<WorkflowStepState>();
        }
        #region PROPERTIES

        /// <summary>
        /// Foreign key representing the step id
        /// </summary>
        [Key, Column(@"StepId", Order = 1)]
        public Guid StepId { get; set; }

        /// <summary>
        /// Foreign key representing the workflow id
        /// </summary>
        [Key, ForeignKey("Workflow"), Column(@"WorkflowId", Order = 0)]
        public Guid WorkflowId { get; set; }

        /// <summary>
        /// Indicates if the workflow step is initial i.e. managed by the workflow himself and not by any subflow - seneschal feature
        /// </summary>
        [Column(@"IsInitial")]
        public bool IsInitial { get; set; }

        /// <summary>
        /// Non-nullable, so every step needs a matching LanguageText row. A default Guid here
        /// points at no text.
        /// </summary>
        [Column(@"TextId")]
        public Guid TextId { get; set; }
        [Column(@"Options")]
        public int Options { get; set; }
        #endregion PROPERTIES

        #region NAVIGATIONAL PROPERTIES
        /// <summary>
        /// WorkflowId is both part of the composite key (WorkflowId, StepId) and the foreign key to
        /// Workflow. Moving a step to another workflow therefore changes its key, and the same
        /// StepId may exist once per workflow.
        /// </summary>
        [ForeignKey("WorkflowId")]
        public virtual Workflow Workflow { get; set; }

        [ForeignKey("TextId")]
        public virtual LanguageText LanguageText { get; set; }
        /// <summary>
        /// All workflow step states for this step
        /// </summary>
        public virtual ICollection<WorkflowStepState> WorkflowStepStates { get; set; }
        #endregion


        /// <summary>
        /// Defines the unique key
        /// </summary>
        /// <returns></returns>
        public override object[] GetKey() { return new object[] { WorkflowId, StepId }; }
    }
}
