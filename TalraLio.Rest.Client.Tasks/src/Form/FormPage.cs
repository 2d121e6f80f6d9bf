/*
 * Describes one ordered, versioned page of a form instance; Sections is an ICollection left null
 * until assigned.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Rest.Client.Tasks.Models.Form
{
    public class FormPage
    {
        public Guid Id { get; set; }
        public Guid InstanceId { get; set; }
        public string Name { get; set; }
        public short Version { get; set; }
        public int Order { get; set; }
        public ICollection<FormSection> Sections { get; set; }
    }
}
