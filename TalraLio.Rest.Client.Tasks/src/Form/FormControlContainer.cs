/*
 * Groups a list of form controls inside one section, linked by SectionId, with a container type, a
 * short version and container properties.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Rest.Client.Tasks.Models.Form
{
    public class FormControlContainer
    {
        public Guid Id { get; set; }
        public Guid SectionId { get; set; }
        public ControlContainerType Type { get; set; }
        public List<FormControl> Controls { get; set; }
        public short Version { get; set; }
        public List<ControlContainerProperty> Properties { get; set; }
    }
}
