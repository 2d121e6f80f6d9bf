/*
 * Defines the version 3 user data contract, named User like version 2. The KnownType attribute
 * lets the v3 ServiceUser be sent where a User is declared. The constructor creates six
 * collections empty, while UserShift, ContactInfo and the reference properties stay null until
 * assigned. It differs from v2 in typing UserEmails as UserEmail objects and in reusing the v2
 * UserShift type.
 */
namespace TalraLio.Services.Common.Model.v3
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
        /// DataContractSerializer does not call constructors when deserializing. Any of these
        /// collections that the payload omits comes back null rather than empty.
        /// </summary>
        public User()
        {
            this.Permissions = new List<Permission>();
            this.LicensedFeatures = new List<LicensedFeature>();
            this.Relationships = new List<UserRelationship>();
            this.Accounts = new List<Account>();
            // Starts as a List<UserEmail>, but the property is declared as ICollection<UserEmail>,
            // so code should not assume list operations.
            this.UserEmails = new List<UserEmail>();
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
        /// These ids are nullable, so a user may have no office or company id. They are set
        /// independently of the Office and Department references.
        /// </summary>
        [DataMember]
        public Guid? OfficeId { get; set; }

        [DataMember]
        public Guid? CompanyId { get; set; }

        [DataMember]
        public int Version { get; set; }

        /// <summary>
        /// The private setter keeps callers from changing it, while DataContractSerializer can
        /// still set it from incoming data.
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
        public ICollection<UserEmail> UserEmails { get; set; }

        [DataMember]
        public string Timezone { get; set; }

        /// <summary>
        /// Typed as the v2 UserShift, so both user versions share one shift contract, including
        /// IsInheritedFromDepartment.
        /// </summary>
        [DataMember]
        public v2.UserShift UserShift { get; set; }

        [DataMember]
        public ContactInfo ContactInfo { get; set; }

        #endregion

        #region interface implementations
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
        #endregion
    }
}
