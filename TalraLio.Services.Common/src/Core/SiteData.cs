using System;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    ///<summary>
    ///This class holds the general information about a Site.
    ///</summary>
    [DataContract]
    public class SiteData
    {
        /// <summary>
        /// Site Guid
        /// </summary>
        [DataMember]
        public Guid siteId;
        /// <summary>
        /// The encryption level of the site.
        /// </summary>
        [DataMember]
        public EncryptionLevel encryptionLevel;
        /// <summary>
        /// The id of the department site.
        /// </summary>
        [DataMember(IsRequired=false, EmitDefaultValue=true)]
        public byte[] departmentSiteId;
        /// <summary>
        /// The encryption mode of the site
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = true)]
        public int encryptionMode;
        /// <summary>
        /// The site base address
        /// </summary>
        [DataMember]
        public string WebsiteAddress;
        /// <summary>
        /// Numeric site type; its values are defined by the service.
        /// </summary>
        [DataMember]
        public int SiteType;
        /// <summary>
        /// Hos the Healtcate UI hosted on this site.
        /// </summary>
        [DataMember]
        public string HealthcareUiUrl;
        /// <summary>
        /// Where is the Healtcate API hosted on this site.
        /// </summary>
        [DataMember]
        public string HealthcareApiUrl;
    }
}
