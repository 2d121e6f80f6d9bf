/*
 * Audit record of a folder: the shared audit fields, then the folder's name, type, ordering,
 * ownership, links to other folders and visibility. ParentFolder, OutputFolder and SourceFolder
 * are plain Guid values, not nested objects, so only ids travel with the record.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Audit
{
    [DataContract]
    public class AuditFolder : IAuditModel, IExtensibleDataObject
    {
        [DataMember]
        public int AuditId { get; set; }

        [DataMember]
        public int Action { get; set; }

        [DataMember]
        public Guid ActionById { get; set; }

        [DataMember]
        public bool Active { get; set; }

        [DataMember]
        public DateTimeOffset EffectiveFrom { get; set; }

        [DataMember]
        public DateTimeOffset? EffectiveTo { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public DateTime AddedAt { get; set; }

        [DataMember]
        public DateTime UpdatedAt { get; set; }

        [DataMember]
        public Guid FolderId { get; set; }

        [DataMember]
        public string FolderName { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int FolderType { get; set; }

        [DataMember]
        public int FolderOrder { get; set; }

        /// <summary>
        /// OwnerId and CompanyId are nullable and may be absent, whereas the three folder links
        /// always carry a value.
        /// </summary>
        [DataMember]
        public Guid? OwnerId { get; set; }

        [DataMember]
        public Guid ParentFolder { get; set; }

        [DataMember]
        public Guid OutputFolder { get; set; }

        [DataMember]
        public Guid SourceFolder { get; set; }

        /// <summary>
        /// Depth and FolderOrder are plain ints, and no range is enforced on either one here.
        /// </summary>
        [DataMember]
        public int Depth { get; set; }

        [DataMember]
        public bool Visible { get; set; }

        [DataMember]
        public Guid? CompanyId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
