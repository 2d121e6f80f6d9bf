/*
 * Search row for a form template: its name plus its author, form and work type identifiers.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search
{
    [DataContract]
    public class FormTemplateSearch
    {
        public string FormTemplateName { get; set; }

        public Guid AuthorId { get; set; }
 
        public Guid FormId { get; set; }

        public Guid WorkTypeId { get; set; }
    }
}
