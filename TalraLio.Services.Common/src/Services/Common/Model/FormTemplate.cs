/*
 * Extends FormTemplateRef with form instance, author, work type and form ids and a list of
 * name/value attributes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// Definition of a FormTemplate.
    /// </summary>
    [DataContract]
    public class FormTemplate : FormTemplateRef
    {
        [DataMember]
        public Guid FormInstanceId { get; set; }

        [DataMember]
        public Guid AuthorId { get; set; }

        [DataMember]
        public Guid WorkTypeId { get; set; }

        [DataMember]
        public Guid FormId { get; set; }

        /// <summary>
        /// No constructor creates this list, so it is null until assigned or deserialized.
        /// </summary>
        [DataMember]
        public List<FormTemplateValue> FormTemplateAttributes { get; set; }
    }
}
