using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture.Audit
{
    /// <summary>
    /// And audi instance of an activity.
    /// </summary>
    [DataContract]
    public class AuditActivity : IExtensibleDataObject, IAuditModel
    {

        #region AuditModel

        /// <summary>
        /// Audit identifier for this snapshot of the activity. It is kept apart from ActivityId, so
        /// one activity can have many audit rows, each with its own AuditId. Being a non-nullable
        /// int, an unset value is sent over the wire as 0 rather than being left out, so a receiver
        /// cannot tell a missing identifier from a real zero.
        /// </summary>
        [DataMember]
        public int AuditId { get; set; }

        /// <summary>
        /// The audited action is carried as a plain int, not an enum. No value range is checked
        /// here, so any integer will serialise. Meanings are fixed only by whatever writes and
        /// reads the audit rows. Changing the numbering changes how existing audit records are read
        /// back.
        /// </summary>
        [DataMember]
        public int Action { get; set; }

        /// <summary>
        /// Identifier of the user who performed the audited action. It is separate from UserId (the
        /// activity owner) and CreatedById (the original creator), so all three can differ. It is
        /// non-nullable, so when it is not set it serialises as Guid.Empty. These three audit
        /// members are marked DataMember like the copied activity fields below. Because the class
        /// implements IExtensibleDataObject, members unknown to this contract survive a round trip
        /// in ExtensionData instead of being dropped.
        /// </summary>
        [DataMember]
        public Guid ActionById { get; set; }

        #endregion

        #region IModelBase

        /// <summary>
        /// Flag inicating if the database record is enabled.
        /// </summary>
        [DataMember]
        public bool Active { get; set; }

        /// <summary>
        /// Date and time record becomes enabled.
        /// </summary>
        [DataMember]
        public DateTimeOffset EffectiveFrom { get; set; }

        /// <summary>
        /// Date and time record becomes disabled (null implies never).
        /// </summary>
        [DataMember]
        public DateTimeOffset? EffectiveTo { get; set; }

        /// <summary>
        /// Timestamp for version control.
        /// </summary>
        [DataMember]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Date and time record was added.
        /// </summary>
        [DataMember]
        public DateTime AddedAt { get; set; }

        /// <summary>
        /// Date and time record was last updated.
        /// </summary>
        [DataMember]
        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// Unique activity identifier.
        /// </summary>
        [DataMember]
        public long ActivityId { get; set; }

        /// <summary>
        /// Unique activity class identifier this class is linked to.
        /// </summary>
        [DataMember]
        public long ClassId { get; set; }

        /// <summary>
        /// Activity start time.
        /// </summary>
        [DataMember]
        public DateTimeOffset StartTime { get; set; }

        /// <summary>
        /// Activity end time.
        /// </summary>
        [DataMember]
        public DateTimeOffset EndTime { get; set; }

        /// <summary>
        /// Task identifier this activity is linked to.
        /// </summary>
        [DataMember]
        public Guid? TaskId { get; set; }

        /// <summary>
        /// User identifier this activity is linked to.
        /// </summary>
        [DataMember]
        public Guid UserId { get; set; }

        /// <summary>
        /// User department identifier.
        /// </summary>
        [DataMember]
        public Guid UserDeptId { get; set; }

        /// <summary>
        /// Textual description of the action of this activity.
        /// </summary>
        /// <remarks>
        /// This property exists so users can override the action which generated an activity.
        /// </remarks>
        [DataMember]
        public string ActivityAction { get; set; }

        /// <summary>
        /// Bool flag if the activity is billable.
        /// </summary>
        [DataMember]
        public bool Billable { get; set; }

        /// <summary>
        /// Bool flag if the activity is overflown (i.e runs over an entered end time.
        /// </summary>
        [DataMember]
        public bool Overflow { get; set; }

        /// <summary>
        /// Bool flag if the activity is a local insert.
        /// </summary>
        [DataMember]
        public bool Local { get; set; }

        /// <summary>
        /// Bool flag if the activity has been modified locally.
        /// </summary>
        /// <remarks>
        /// Set by the client when a user has modified an activity client-side.
        /// </remarks>
        [DataMember]
        public bool Modified { get; set; }

        /// <summary>
        /// Textual description of the activity.
        /// </summary>
        /// <remarks>
        /// This property exists so users input free text associated with an activity to aid linkage with external system artifacts.
        /// E.g contract data for matters stored in external document management systems.
        /// </remarks>
        [DataMember]
        public string Notes { get; set; }

        /// <summary>
        /// Represents the last version in the server for the activity.
        /// </summary>
        /// <remarks>
        /// Primarily to handle the use case where an activity is moved during a sync between front and backoffice.
        /// </remarks>
        [DataMember]
        public int Version { get; set; }

        /// <summary>
        /// If true, the activity is soft-deleted.
        /// </summary>
        /// <remarks>
        /// Added to handle the use case where activities are deleted in the client which were originally
        /// created in the backoffice services database.
        /// </remarks>
        [DataMember]
        public bool Deleted { get; set; }

        /// <summary>
        /// The users company identifier.
        /// </summary>
        /// <remarks>
        /// nullable to keep backwards compatability for client code. Will be loaded with a default for new clients.
        /// </remarks>
        [DataMember]
        public Guid? CompanyId { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the customer that created this activity..
        /// </summary>
        /// <remarks>
        /// The Customer Identifier is only set in the unusal scenario of a work administrator or secretary
        /// creating a new activity for another customer, allowing for billing, reporting and data isolation. 
        /// </remarks>
        [DataMember]
        public Guid? CustomerId { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the customer department that created this activity.
        /// </summary>
        /// <remarks>
        /// The Customer Department Identifier is only set in the unusal scenario of a work administrator or secretary
        /// creating a new activity for another customer, allowing for billing, reporting and data isolation. 
        /// </remarks>
        [DataMember]
        public Guid? CustomerDeptId { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the user that created this activity.
        /// </summary>
        [DataMember]
        public Guid CreatedById { get; set; }

        /// <summary>
        /// Textual description of the deadline state for this activity (routine,deadline,no deadline etc)
        /// </summary>
        [DataMember]
        public string DeadlineStatus { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
    }
}
