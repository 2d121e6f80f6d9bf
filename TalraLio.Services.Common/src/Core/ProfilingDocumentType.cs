using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using TalraLio.Services.Common;

namespace TalraLio.Core
{
    /// <summary>
    /// This class holds the general information about the document profiling type
    /// </summary>
    [DataContract]
    public class ProfilingDocumentType : ICloneable
    {
        ///<summary>
        ///The Guid of the document type.
        ///</summary>
        [DataMember]
        public Guid documentTypeGuid;
        ///<summary>
        ///The display name of the type.
        ///</summary>
        [DataMember]
        public string displayName;
        ///<summary>
        ///The description of the Document Name.
        ///</summary>
        [DataMember]
        public string description;
        ///<summary>
        ///The default filename to save the transcription as.
        ///</summary>
        [DataMember]
        public string filename;
        ///<summary>
        ///The default folder to save the transcription to.
        ///</summary>
        [DataMember]
        public string saveLocation;
        ///<summary>
        ///The Guid of the Departments that use this type of document.
        ///</summary>
        [DataMember]
        public List<Guid> departmentsUsedBy;
        ///<summary>
        ///The default workflow to send the transcription to.
        ///</summary>
        [DataMember]
        public Guid? defaultWorkflow;
        ///<summary>
        /// The default priority to assign to the document 
        ///</summary>
        [DataMember]
        public Guid? defaultPriority;
        ///<summary>
        /// This is the ID value that you can use instead of the GUID
        /// </summary>
        [DataMember]
        public int documentTypeID;
        ///<summary>
        /// This is the version that the document type is currently on - this starts at 1 
        /// and increases whenever a change is made to a profiling document type
        /// </summary>
        [DataMember]
        public int Version;

        /// <summary>
        /// Required members make deserialization fail when a sender omits them, so older peers that
        /// lack these fields cannot send this type.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int EffortEstimateType;

        [DataMember(IsRequired = true)]
        public double EffortEstimateCostMultiplier;

        [DataMember(IsRequired = true)]
        public TimeSpan EffortEstimate;

        [DataMember(IsRequired = true)]
        public bool Disabled;

        /// <summary>
        /// Optional: when absent on the wire this stays null, and the bool and int members below
        /// stay false and zero.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid? FormId;

        [DataMember(IsRequired = false)]
        public bool IsGlobal;

        [DataMember(IsRequired = false)]
        public int Usage;

        [DataMember(IsRequired = false)]
        public bool DeadlineManagement;

        /// <summary>
        /// May be null after deserialization; Clone keeps null as null.
        /// </summary>
        [DataMember]
        public List<WorkTypeKeyword> Keywords;

        /// <summary>
        /// Deep Clone of this instance
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Copies every data member; a new member must be added here too, or clones silently
            // drop it.
            return new ProfilingDocumentType
            {
                documentTypeGuid = this.documentTypeGuid,
                displayName = this.displayName,
                description = this.description,
                filename = this.filename,
                saveLocation = this.saveLocation,
                departmentsUsedBy = this.departmentsUsedBy != null ? this.departmentsUsedBy.GetRange(0, this.departmentsUsedBy.Count) : null,
                defaultWorkflow = this.defaultWorkflow,
                defaultPriority = this.defaultPriority,
                EffortEstimateType = this.EffortEstimateType,
                EffortEstimateCostMultiplier = this.EffortEstimateCostMultiplier,
                EffortEstimate = this.EffortEstimate,
                Disabled = this.Disabled,
                FormId = this.FormId,
                IsGlobal = this.IsGlobal,
                Usage = this.Usage,
                DeadlineManagement = this.DeadlineManagement,
                documentTypeID = this.documentTypeID,
                Version = this.Version,
                Keywords = this.Keywords?.Select(x => (WorkTypeKeyword)x.Clone()).ToList(),
            };
        }
    }

    /// <summary>
    /// A keyword attached to a work type; both members are required on the wire.
    /// </summary>
    [DataContract]
    public class WorkTypeKeyword : ICloneable
    {
        [DataMember(IsRequired = true)]
        public int Id;

        [DataMember(IsRequired = true)]
        public string Keyword;

        /// <summary>
        /// Deep Clone of this instance
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Both members are immutable values, so a member-wise copy is a full deep copy.
            return new WorkTypeKeyword
            {
                Id = this.Id,
                Keyword = this.Keyword
            };
        }
    }
}
