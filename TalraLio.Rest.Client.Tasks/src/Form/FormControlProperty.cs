/*
 * Stores one named string property of a form control, linked to that control through
 * FormControlId.
 */
using System;

namespace TalraLio.Rest.Client.Tasks.Models.Form
{
    public class FormControlProperty
    {
        public Guid Id { get; set; }
        public Guid FormControlId { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
