using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// Definition of a Form.
    /// </summary>
    [DataContract]
    public class Form : IModel, IExtensibleDataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Form" /> class.
        /// </summary>
        public Form()
        {
            // Both lists are created here, but deserialization skips constructors. A received Form
            // can therefore have null Pages or FormTitleSettings if the sender left them out.
            this.Pages = new List<FormPage>();
            // RoutingRules is not created here, so a new Form starts with it null while the other
            // two lists are empty.
            this.FormTitleSettings = new List<FormTitleSetting>();
        }

        /// Gets or sets the form identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the instance identifier.
        /// </summary>
        /// <value>
        /// The instance identifier.
        /// </value>
        [DataMember]
        public Guid InstanceId { get; set; }

        /// <summary>
        /// Gets or sets the external form identifier.
        /// </summary>
        /// <value>
        /// The external form identifier.
        /// </value>
        [DataMember]
        public Guid? ExternalFormId { get; set; }

        /// <summary>
        /// Gets or sets the external instance identifier.
        /// </summary>
        /// <value>
        /// The external instance identifier.
        /// </value>
        [DataMember]
        public Guid? ExternalInstanceId { get; set; }

        /// <summary>
        /// Gets or sets the service provider identifier.
        /// </summary>
        /// <value>
        /// The service provider identifier.
        /// </value>
        [DataMember]
        public string ServiceProviderId { get; set; }

        /// <summary>
        /// Gets or sets whether IsReadOnly.
        /// </summary>
        /// <value>
        /// The form is ReadOnly or not
        /// </value>
        [DataMember]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [DataMember]
        public int Version { get; set; }

        /// <summary>
        ///  Gets or sets the FormName
        /// </summary>
        [DataMember]
        public string FormName { get; set; }

        /// <summary>
        ///  Gets or sets the CompanyGuid
        /// </summary>
        [DataMember]
        public Guid? CompanyGuid { get; set; }

        /// <summary>
        /// Gets the pages.
        /// </summary>
        /// <value>
        /// The pages.
        /// </value>
        [DataMember]
        public List<FormPage> Pages { get; set; }

        /// <summary>
        /// Indicates if form has been deleted.
        /// </summary>
        [DataMember]
        public bool Deleted { get; set; }

        /// <summary>
        /// Gets the form title setting.
        /// </summary>
        /// <value>
        /// The form title setting.
        /// </value>
        [DataMember]
        public List<FormTitleSetting> FormTitleSettings { get; set; }

        /// <summary>
        /// Gets the form routing rules.
        /// </summary>
        /// <value>
        /// The form routing rules.
        /// </value>
        [DataMember]
        public List<FormRoutingRule> RoutingRules { get; set; }

        /// <summary>
        /// Gets the form lock status.
        /// </summary>
        /// <value>
        /// The form lock status.
        /// </value>
        [DataMember]
        public FormLock FormLock { get; set; }

        /// <summary>
        /// Holds members from newer senders so they survive a round trip. It is left out of the
        /// contract on purpose.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
