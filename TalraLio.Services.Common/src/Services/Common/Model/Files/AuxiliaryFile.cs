/*
 * Abstract base for auxiliary files such as attachments and links. It adds name, description, a
 * printed flag, a 64-bit timestamp, a byte subtype and two creation times to the File members.
 */
namespace TalraLio.Services.Common.Model.Files
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public abstract class AuxiliaryFile : File
    {
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public string Description
        {
            get;
            set;
        }

        [DataMember]
        public bool Printed
        {
            get;
            set;
        }

        [DataMember]
        public Int64 AuxFileTimestamp
        {
            get;
            set;
        }

        [DataMember]
        public Byte AuxSubType
        {
            get;
            set;
        }

        /// <summary>
        /// CreatedAt is a non-nullable DateTime, so if it is never set it serializes as
        /// DateTime.MinValue. ClientCreatedAt is nullable and can be absent.
        /// </summary>
        [DataMember]
        public DateTime CreatedAt
        {
            get;
            set;
        }

        [DataMember]
        public DateTime? ClientCreatedAt
        {
            get;
            set;
        }
    }
}
