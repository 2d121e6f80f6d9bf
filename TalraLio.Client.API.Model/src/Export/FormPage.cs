/*
 * Page of an exported form, tied to a form instance by InstanceId, placed by Order, and holding
 * its sections.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Model.Export
{
	public class FormPage
	{
		public Guid Id { get; set; }

		public Guid InstanceId { get; set; }

		public string Name { get; set; }

		public int Order { get; set; }

		public short Version { get; set; }

		public bool Deleted { get; set; }

		public List<FormSection> Sections { get; set; }
	}
}
