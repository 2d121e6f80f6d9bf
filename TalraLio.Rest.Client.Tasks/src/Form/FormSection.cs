/*
 * Describes one section of a form page, linked by PageId, with an order, a short version and
 * column count, an optional visibility condition and its control containers.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Rest.Client.Tasks.Models.Form
{
    public class FormSection
    {
        public Guid Id { get; set; }
        public Guid PageId { get; set; }
        public string Name { get; set; }
        public int Order { get; set; }
        public short Version { get; set; }
        public short NumberOfColumns { get; set; }
        public FormFieldCondition VisibilityCondition { get; set; }
        public List<FormControlContainer> ControlContainers { get; set; }
    }
}
