using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// The form template model class
    /// </summary>
    [DataContract]
    public class FormTemplateRef : IModel, IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the Id
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the FormTemplateName
        /// </summary>
        [DataMember]
        public string FormTemplateName { get; set; }

        /// <summary>
        /// Gets or sets the CreatedBy
        /// </summary>
        [DataMember]
        public Guid CreatedBy { get; set; }

        /// <summary>
        /// FormTemplate inherits this, so template round trips also keep unknown members.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
