using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    /// <summary>
    /// Represents a workflow consisting of steps and states
    /// <remarks>Workflow Id may also exists within the Seneschal API</remarks>
    /// </summary>
    [Serializable]
    [Table(@"Workflows")]
    public class Workflow : BaseModel
    {
        /// <summary>
        /// Only WorkflowSteps is created here. Users stays null until it is assigned or loaded, so
        /// code must check Users for null on a new Workflow.
        /// </summary>
        public Workflow()
        {
            // Lets steps be added to a Workflow before it is saved, with no null check.
            WorkflowSteps = new List<WorkflowStep>();
        }

        #region PROPERTIES

        /// <summary>
        /// The unique identifier for this workflow
        /// </summary>
        [Key, Column(@"Id")]
        public Guid Id { get; set; }

        /// <summary>
        /// The translated caption i.e. 'WF' that represents the workflow
        /// LanguageText
        /// </summary>
        [Column(@"Caption"), StringLength(10)]
        public string Caption { get; set; }

        /// <summary>
        /// The translated description text to describe what tasks this workflow will contain
        /// i.e. dictation, editing, proofing, corrections etc
        /// </summary>
        [Column(@"Description"), StringLength(1024)]
        public string Description { get; set; }

        /// <summary>
        /// The translated name for the workflow
        /// </summary>
        [Column(@"Name"), StringLength(50)]
        public string Name { get; set; }

        /// <summary>
        /// The foreign key to retrieve a file resource that will be
        /// used on the folder panel as a state icon replacement and don't require the older file names
        /// </summary>
        [Column(@"IconId")]
        public Guid IconId { get; set; }

        /// <summary>
        /// The order that this workflow will appear in on the folder panel
        /// </summary>
        [Column(@"SortOrder")]
        public int SortOrder { get; set; }
        #endregion PROPERTIES

        #region NAVIGATIONAL PROPERTIES
        /// <summary>
        /// Represents the users that are selected to be in this workflow or visible for profiling
        /// </summary>
        public virtual ICollection<User> Users { get; set; }

        /// <summary>
        /// The collection of workflow steps that are available from this workflow
        /// </summary>
        public virtual ICollection<WorkflowStep> WorkflowSteps { get; set; }
        #endregion

        /// <summary>
        /// Defines the unique key
        /// </summary>
        /// <returns></returns>
        public override object[] GetKey() { return new object[] { Id }; }
    }
}
