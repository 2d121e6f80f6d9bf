/*
 * Deadline record for one task: task id, change index and state id, plus optional action, reason,
 * comment, required-by and delivery dates, and an override. The nullable members let "not
 * supplied" stay distinct from zero or DateTime.MinValue.
 */
namespace TalraLio.Services.Common.Model.Deadline
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    [DataContract]
    public class DeadlineInformation
    {
        [DataMember]
        public Guid TaskId
        {
            get;
            set;
        }

        [DataMember]
        public Int32 ChangeIndex
        {
            get;
            set;
        }

        [DataMember]
        public Int32 StateId
        {
            get;
            set;
        }

        [DataMember]
        public Int32? InvokedAction
        {
            get;
            set;
        }

        [DataMember]
        public Int32? SuppliedReason
        {
            get;
            set;
        }

        [DataMember]
        public string Comment
        {
            get;
            set;
        }

        /// <summary>
        /// RequiredBy and DeliveryDate are separate nullable dates, so either one can be left unset
        /// while the other holds a value.
        /// </summary>
        [DataMember]
        public DateTime? RequiredBy
        {
            get;
            set;
        }

        [DataMember]
        public DateTime? DeliveryDate
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable 64-bit value. Null means no override is present, and this class gives it no
        /// range or unit.
        /// </summary>
        [DataMember]
        public long? Override
        {
            get;
            set;
        }
    }
}
