/*
 * Describes a company: its id, name and locale, its licence and grace-licence counts, how it is
 * provisioned, and its name-value settings.
 */
using TalraLio.Core;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class Company
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Locale { get; set; }

        [DataMember]
        public int Licenses { get; set; }

        [DataMember]
        public int GraceLicenses { get; set; }

        [DataMember]
        public ProvisioningType ProvisioningType { get; set; }

        /// <summary>
        /// Starts as an empty list so that settings can be added without first creating the
        /// collection.
        /// </summary>
        [DataMember]
        public List<CompanySetting> CompanySettings { get; set; } = new List<CompanySetting>();
    }
}
