/*
 * Carries a template's name, references and field values, without the id and CreatedBy that
 * FormTemplate has.
 */
using System.Collections.Generic;

namespace TalraLio.Rest.Client.Tasks.Models.FormTemplate
{
    public class FormTemplateRequest
    {
        /// <summary>
        /// Fills every reference and the field list with new objects so callers can set their
        /// members without creating them first; only Name stays null.
        /// </summary>
        public FormTemplateRequest()
        {
            Form = new ReferenceIdentifier();
            Author = new ReferenceIdentifier();
            FormInstance = new ReferenceIdentifier();
            WorkType = new ReferenceIdentifier();
            FieldValues = new List<FormTemplateAttribute>();
        }

        public string Name { get; set; }

        public ReferenceIdentifier Form { get; set; }

        public ReferenceIdentifier FormInstance { get; set; }

        public ReferenceIdentifier Author { get; set; }

        public ReferenceIdentifier WorkType { get; set; }

        public List<FormTemplateAttribute> FieldValues { get; set; }
    }
}
