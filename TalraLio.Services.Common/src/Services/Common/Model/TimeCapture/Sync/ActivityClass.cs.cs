using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture.Sync
{
    /// <summary>
    /// Sync form of ActivityClass; departments are plain Guids rather than DepartmentRef, to keep
    /// the feed flat.
    /// </summary>
    [DataContract]
    public class ActivityClass : IExtensibleDataObject
    {
        public ActivityClass()
        {
            // Starts empty so code built with new never sees null, though a deserialised instance
            // may still hold null.
            Departments = new List<Guid>();
        }

        /// <summary>
        /// Unique Identifier for the class
        /// </summary>
        [DataMember]
        public Int64 Id { get; set; }

        /// <summary>
        /// Unique identifier that is shared with either the IMR configuration or with another
        /// outside agency.
        /// </summary>
        [DataMember]
        public Guid? ExternalId { get; set; }

        /// <summary>
        /// Constant, short description of the Activity Class
        /// </summary>
        /// <example>IMR</example>
        [DataMember]
        public String Name { get; set; }

        /// <summary>
        /// Human readable description of the Activity Class
        /// </summary>
        /// <example>Integrated Matter Reporting</example>
        [DataMember]
        public String Description { get; set; }

        /// <summary>
        /// Flag indicating whether or not Activities that use this class will
        /// be flagged as billable
        /// </summary>
        [DataMember]
        public Boolean Billable { get; set; }

        /// <summary>
        /// The version of the class. Different versions can have different 
        /// configurations even if the versions share a name.
        /// </summary>
        [DataMember]
        public Int32 Version { get; set; }

        /// <summary>
        /// Is the class visible to all users?
        /// </summary>
        [DataMember]
        public Boolean Global { get; set; }

        /// <summary>
        /// Is the class the default for the company?
        /// </summary>
        [DataMember]
        public Boolean Default { get; set; }

        /// <summary>
        /// What type of class is this? 1->General, 2->IMR
        /// </summary>
        [DataMember]
        public Int32 Type { get; set; }

        /// <summary>
        /// Company Id this class is associated with
        /// </summary>
        [DataMember]
        public Guid? CompanyId { get; set; }

        /// <summary>
        /// Deleted?
        /// </summary>
        [DataMember]
        public Boolean Deleted { get; set; }

        /// <summary>
        /// What Departments can use this class
        /// </summary>
        [DataMember]
        public IEnumerable<Guid> Departments { get; set; }

        /// <summary>
        /// Holds unknown members so a device on an older contract does not lose them when it sends
        /// the class back.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
