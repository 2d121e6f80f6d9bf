using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model.Profiling
{
    /// <summary>
    /// Defines a work type that will be used when creating newly created jobs for the sweepstake process
    /// </summary>
    [Serializable]
    [Table("WorkType")]
    public class WorkType : BaseModel
    {
        public WorkType()
        {
            // Starts empty so users can be assigned to a new WorkType without a null check.
            Users = new List<User>();
        }

        #region PROPERTIES
        /// <summary>
        /// The work type guid
        /// </summary>
        [Key]
        [Column("Id")]
        public Guid Id { get; set; }

        /// <summary>
        /// The display name of the worktype
        /// </summary>
        [Column("Name")]
        public string Name { get; set; }

        /// <summary>
        /// The default priority id that is selected
        /// This can be changed if an overriden mapping is in action
        /// </summary>
        [Column("DefaultPriorityId")]
        public Guid DefaultPriorityId { get; set; }

        /// <summary>
        /// The default workflow id that is selected
        /// This can be changed if an overriden mapping is in action
        /// </summary>
        [Column("DefaultWorkflowId")]
        public Guid DefaultWorkflowId { get; set; }

        /// <summary>
        /// The name of the priority when joined in the model factory
        /// </summary>
        [Column("DefaultPriorityName")]
        public string DefaultPriorityName { get; set; }

        /// <summary>
        /// The name of the workflow when joined in the model factory
        /// </summary>
        [Column("DefaultWorkflowName")]
        public string DefaultWorkflowName { get; set; }

        /// <summary>
        /// The form associated with this worktype when selected
        /// </summary>
        [Column("FormId")]
        public Guid? FormId { get; set; }

        /// <summary>
        /// The default form instance id
        /// This is reset each time a 'default' form instance is reset to sent to the layout
        /// </summary>
        [Column("CurrentFormInstanceId")]
        public Guid? CurrentFormInstanceId { get; set; }

        /// <summary>
        /// Determines if this worktype can be seleted from the profiling panel
        /// </summary>
        [Column("Usage")]
        public int Usage { get; set; }

        /// <summary>
        /// Used when we don't want to inform caller but don't want this worktype to be displayed
        /// </summary>
        [Column("Disabled")]
        public bool Disabled { get; set; }

        /// <summary>
        /// Allows the office to set an effort multiplier for the worktype if they want to artifically control the deadline value
        /// </summary>
        [Column("EffortMultiplier")]
        public Double EffortMultiplier { get; set; }

        /// <summary>
        /// A default effort value
        /// </summary>
        [Column("DefaultEffort")]
        public int DefaultEffort { get; set; }

        /// <summary>
        /// Indicates if we should store historical deadline metrics
        /// The idea of this property is that we can turn on and off certain work types from collecting the metrics for the deadline algorithm
        /// </summary>
        [Column("DeadlineManagement")]
        public bool DeadlineManagement { get; set; }

        #endregion

        #region NON MAPPED PROPERTIES
        /// <summary>
        /// The filename to display on the audio manager panel
        /// </summary>
        [Column("Filename")]
        public string Filename { get; set; }

        #endregion

        #region NAVIGATIONAL PROPERTIES
        /// <summary>
        /// The collection of users that are assigned to this worktype
        /// </summary>
        public virtual ICollection<User> Users { get; set; }
        #endregion NAVIGATIONAL PROPERTIES

        #region OVERLOADS

        /// <summary>
        /// Defines the unique key
        /// </summary>
        /// <returns></returns>
        public override object[] GetKey() { return new object[] { Id }; }

        /// <summary>
        /// The hash depends only on Id, which has a public setter. Changing Id on an instance that
        /// is already in a HashSet or a Dictionary key leaves it filed under the old hash, and it
        /// can no longer be found.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Equality is by Id alone. Two instances with the same Id but Names "A" and "B" are equal
        /// and give the same hash, so a set keeps only one of them. A non-WorkType argument, or
        /// null, returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is WorkType other && other.Id == Id;
        }
        #endregion OVERLOADS

    }
}
