/*
 * Describes a saved form template: an optional id, a name, the form, form instance, author and
 * work type it refers to, and a string-to-string map of attributes.
 */
namespace TalraLio.Module.Tasks.Models
{
    using System;
    using System.Collections.Generic;

    public class FormTemplate
    {
        public Guid? Id { get; set; }
        public string Name { get; set; }
        public Guid FormId { get; set; }
        public Guid FormInstanceId { get; set; }
        public Guid AuthorId { get; set; }
        public Guid WorkTypeId { get; set; }
        public IDictionary<string, string> Attributes { get; set; }
    }
}
