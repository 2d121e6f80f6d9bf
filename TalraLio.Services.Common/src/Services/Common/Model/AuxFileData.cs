/*
 * Describes an auxiliary file attached to work: its type and sub-type, name, description, whether
 * it was imported or printed, and when it was created.
 */
using TalraLio.Core;
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class AuxFileData
    {
        /// <summary>
        /// Virtual, so a derived contract can override how the type value is read or stored.
        /// </summary>
        [DataMember]
        public virtual int Type { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool Imported { get; set; }

        [DataMember]
        public bool Printed { get; set; }

        [DataMember]
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// Nullable, unlike CreatedAt, so a record with no client-side creation time can be told
        /// apart.
        /// </summary>
        [DataMember]
        public DateTime? ClientCreatedAt { get; set; }

        [DataMember]
        public byte AuxSubType { get; set; }
    }
}
