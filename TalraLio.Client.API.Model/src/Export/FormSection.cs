/*
 * Section within a form page, placed by Order, holding control containers and an optional
 * visibility condition that may be null.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Model.Export
{
	public class FormSection
	{
		public Guid Id { get; set; }

		public Guid PageId { get; set; }

		public int Order { get; set; }

		public string Name { get; set; }

		public short Version { get; set; }

		public bool Deleted { get; set; }

		public FormFieldCondition VisibilityCondition { get; set; }

		public List<FormControlContainer> ControlContainers { get; set; }
	}
}
