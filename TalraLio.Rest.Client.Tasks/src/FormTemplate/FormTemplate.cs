/*
 * Describes a saved form template by id and name, pointing to its form, instance, author, creator
 * and work type.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Rest.Client.Tasks.Models.FormTemplate
{
    public class FormTemplate
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public ReferenceIdentifier Form { get; set; }

        public ReferenceIdentifier FormInstance { get; set; }

        public ReferenceIdentifier Author { get; set; }

        public ReferenceIdentifier CreatedBy { get; set; }

        public ReferenceIdentifier WorkType { get; set; }

        /// <summary>
        /// Starts empty so values can be added at once; every reference property starts null.
        /// </summary>
        public List<FormTemplateAttribute> FieldValues { get; set; } = new List<FormTemplateAttribute>();
    }
}
