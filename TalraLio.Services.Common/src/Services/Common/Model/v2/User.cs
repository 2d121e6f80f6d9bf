/*
 * Defines the version 2 user data contract, whose contract name is fixed as User. The KnownType
 * attribute lets a ServiceUser travel where a User is declared. The constructor creates six
 * collections empty, while UserShift, ContactInfo and the reference properties stay null until
 * assigned. Every property except ExtensionData is a DataMember.
 */
namespace TalraLio.Services.Common.Model.v2
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    [DataContract(Name="User")]
    [KnownType(typeof(ServiceUser))]
    public class User : IModel
    {
        #region constructor
        /// <summary>
        /// DataContractSerializer creates instances without calling constructors. After
        /// deserialization, any of these lists that the payload leaves out is null, not empty.
        /// </summary>
        public User()
        {
            this.Permissions = new List<Permission>();
            this.LicensedFeatures = new List<LicensedFeature>();
            this.Relationships = new List<UserRelationship>();
            this.Accounts = new List<Account>();
            // In this version UserEmails holds plain strings; the v3 User holds UserEmail objects
            // instead.
            this.UserEmails = new List<string>();
            this.ViewDepartments = new List<DepartmentRef>();
        }
        #endregion

        #region properties
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public int Status { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Initials { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int Role { get; set; }

        [DataMember]
        public int Type { get; set; }

        [DataMember]
        public DepartmentRef Department { get; set; }

        [DataMember]
        public OfficeRef Office { get; set; }

        [DataMember]
        public string JobTitle { get; set; }

        [DataMember]
        public string Locale { get; set; }

        [DataMember]
        public bool MobileUser { get; set; }

        /// <summary>
        /// These ids are nullable, so a user may have no office or company id. They sit beside the
        /// Office and Department references and are set separately from them.
        /// </summary>
        [DataMember]
        public Guid? OfficeId { get; set; }

        [DataMember]
        public Guid? CompanyId { get; set; }

        [DataMember]
        public int Version { get; set; }

        /// <summary>
        /// The private setter stops callers from changing it, but DataContractSerializer still
        /// fills it from incoming data.
        /// </summary>
        [DataMember]
        public bool Locked { get; private set; }

        [DataMember]
        public List<LicensedFeature> LicensedFeatures { get; set; }

        [DataMember]
        public List<Permission> Permissions { get; set; }

        [DataMember]
        public List<UserRelationship> Relationships { get; set; }

        [DataMember]
        public List<DepartmentRef> ViewDepartments { get; set; }

        [DataMember]
        public List<Account> Accounts { get; set; }

        [DataMember]
        public Guid? ExternalId { get; set; }

        [DataMember]
        public string ProvisioningExternalId { get; set; }

        [DataMember]
        public Guid? TemplateId { get; set; }
        
        [DataMember]
        public ICollection<string> UserEmails { get; set; }

        [DataMember]
        public string Timezone { get; set; }

        /// <summary>
        /// A UserShift is a Shift plus IsInheritedFromDepartment.
        /// </summary>
        [DataMember]
        public UserShift UserShift { get; set; }

        [DataMember]
        public ContactInfo ContactInfo { get; set; }
        #endregion

        #region interface implementations
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
        #endregion
    }
}
