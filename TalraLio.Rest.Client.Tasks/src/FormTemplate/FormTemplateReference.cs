/*
 * Identifies a form template by Guid id and name only.
 */
using System;

namespace TalraLio.Rest.Client.Tasks.Models.FormTemplate
{
    public class FormTemplateReference
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
