using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// Definition of Form Lock.
    /// </summary>
    [DataContract]
    public class FormLock
    {
        /// <summary>
        /// Gets or sets the FormLock identifier
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the UserId
        /// </summary>
        [DataMember]
        public Guid? UserId { get; set; }

        /// <summary>
        /// Gets or sets the UserName
        /// </summary>
        [DataMember]
        public string UserName { get; set; }

        ///<summary>
        /// Gets or sets the DatabaseId
        /// </summary>
        [DataMember]
        public Guid? DatabaseId { get; set; }

        /// <summary>
        /// Gets or sets the LockType
        /// </summary>
        [DataMember]
        public int LockType { get; set; }

        /// <summary>
        /// Gets or sets the LockDateTime
        /// </summary>
        [DataMember]
        public DateTime? LockDateTime { get; set; }
    }
}
