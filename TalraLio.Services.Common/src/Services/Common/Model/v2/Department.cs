/*
 * Defines the department data contract. The KnownType attribute lets the serializer accept a
 * Company wherever a Department is declared. The constructor starts ViewDepartments empty, while
 * AdGroups and the reference properties stay null until set.
 */
namespace TalraLio.Services.Common.Model.v2
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.ComponentModel.DataAnnotations;

    [DataContract]
    [KnownType(typeof(Company))]
    public class Department : IExtensibleDataObject
    {
        #region constructor
        /// <summary>
        /// When DataContractSerializer deserializes an instance it does not run this constructor,
        /// so ViewDepartments can still be null if the payload omits it.
        /// </summary>
        public Department()
        {
            this.ViewDepartments = new List<DepartmentRef>();
        }
        #endregion

        #region properties

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Timezone { get; set; }

        /// <summary>
        /// Stored as an int here, whereas User.Locale is a string.
        /// </summary>
        [DataMember]
        public int Locale { get; set; }

        [DataMember]
        public DepartmentRef ParentDepartment { get; set; }

        [DataMember]
        public WorkflowRef NewWorkflow { get; set; }

        [DataMember]
        public CompanyRef Company { get; set; }

        [DataMember]
        public Shift DepartmentShift { get; set; }

        [DataMember]
        public int Version { get; set; }

        [DataMember]
        public List<DepartmentRef> ViewDepartments { get; set; }

        [DataMember]
        public List<TalraLio.Core.ActiveDirectory.ADGroup> AdGroups { get; set; }
        #endregion

        #region interface implementations
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
    }
}
