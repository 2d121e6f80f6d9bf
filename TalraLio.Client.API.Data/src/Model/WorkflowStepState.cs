using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace TalraLio.Client.API.Data.Model
{
    /// <summary>
    /// Workflow a task is currently located in
    /// </summary>
    [Serializable]
    [Table("WorkflowStepStates")]
    public class WorkflowStepState : BaseModel
    {
        #region PROPERTIES
        ///<summary>
        /// Foreign key representing the state id
        /// </summary>
        [Key, Column(@"StateId", Order = 2)]
        public Guid StateId { get; set; }

        /// <summary>
        /// Foreign key representing the workflow id
        /// </summary>
        [Key, ForeignKey("WorkflowStep"), Column(@"WorkflowId", Order = 0)]
        public  Guid WorkflowId { get; set; }


        /// <summary>
        /// Foreign key representing the step key
        /// </summary>
        [Key, ForeignKey("WorkflowStep"), Column(@"StepId", Order = 1)]
        public  Guid StepId { get; set; }


        /// <summary>
        /// The order of the state within the step
        /// </summary>
        [Column(@"SortOrder")]
        public  int SortOrder { get; set; }

        /// <summary>
        /// Non-nullable, so every state needs a LanguageText row through the LanguageText
        /// navigation.
        /// </summary>
        [Column(@"TextId")]
        public Guid TextId { get; set; }

        /// <summary>
        /// Resolved through WorkflowId and StepId, which are both marked
        /// ForeignKey("WorkflowStep"). EF pairs them by Column Order (0, then 1) with
        /// WorkflowStep's key (WorkflowId Order 0, StepId Order 1). Changing either Order breaks
        /// that pairing.
        /// </summary>
        public virtual WorkflowStep WorkflowStep { set; get; }
        
        /// <summary>
        /// WorkflowId also serves this navigation, so the state's workflow is always the same as
        /// the workflow of its step.
        /// </summary>
        [ForeignKey("WorkflowId")]
        public virtual Workflow Workflow { get; set; }

        [ForeignKey("TextId")] 
        public virtual LanguageText LanguageText { get; set; }

        #endregion

        /// <summary>
        /// Defines the unique key
        /// </summary>
        /// <returns></returns>
        public override object[] GetKey() { return new object[] { WorkflowId, StepId, StateId }; }
    }
}
