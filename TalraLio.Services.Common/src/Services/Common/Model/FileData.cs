/*
 * Serializable file metadata: id, type, extension, owner, optional source, order, an AuxFileData
 * object and a short latest-version number; ExtensionData keeps members this contract does not
 * know.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class FileData : IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public int Type { get; set; }

        /// <summary>
        /// IsRequired = false lets deserialization succeed without this member; Extension then
        /// stays null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Extension { get; set; }

        [DataMember]
        public AuxFileData AuxiliaryData { get; set; }

        [DataMember]
        public short LastestVersion { get; set; }

        [DataMember]
        public Guid OwnerId { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? SourceId { get; set; }

        [DataMember(IsRequired = false)]
        public int Order { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
