/*
 * Groups controls within a form section, which it refers to by SectionId, and carries its own
 * property values; Type is a raw integer code.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Model.Export
{
	public class FormControlContainer
	{
		public Guid Id { get; set; }

		public Guid SectionId { get; set; }

		public int Type { get; set; }

		public short Version { get; set; }

		public bool Deleted { get; set; }

		public List<FormControl> Controls { get; set; }

		public List<ControlContainerProperty> Properties { get; set; }
	}
}
