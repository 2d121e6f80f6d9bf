/*
 * Abstract root of the file contracts, holding id, short version, owner and source ids, order, and
 * external references. KnownType registers AudioFile, Attachment and Link, so any of them can be
 * sent where File is declared.
 */
namespace TalraLio.Services.Common.Model.Files
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    [KnownType(typeof(AudioFile))]
    [KnownType(typeof(Attachment))]
    [KnownType(typeof(Link))]
    public abstract class File
    {
        [DataMember]
        public Guid Id
        {
            get;
            set;
        }

        [DataMember]
        public short Version
        {
            get;
            set;
        }

        [DataMember]
        public Guid OwnerId
        {
            get;
            set;
        }

        [DataMember]
        public Guid SourceId
        {
            get;
            set;
        }

        [DataMember]
        public int Order
        {
          get;
          set;
        }

        /// <summary>
        /// ExternalReferences is not initialised in this class, so it stays null until it is
        /// assigned or read from a payload.
        /// </summary>
        [DataMember]
        public List<ExternalReference> ExternalReferences
        {
            get;
            set;
        }
    }
}
