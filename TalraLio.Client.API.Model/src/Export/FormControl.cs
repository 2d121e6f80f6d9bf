/*
 * Exported form control, held by a container through ContainerId. It has optional links to a
 * source, a filter control, a parent and a custom control, along with display and validation
 * settings and lists of named properties and data values.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Model.Export
{
	public class FormControl
	{
		public Guid Id { get; set; }

		public Guid ContainerId { get; set; }

		public Guid? SourceId { get; set; }

		public Guid? FilterControlId { get; set; }

		public string DisplayName { get; set; }

		/// <summary>
		/// Raw integer code; no enum mapping is applied at this level.
		/// </summary>
		public int Type { get; set; }

		public int Order { get; set; }

		public string DefaultValue { get; set; }

		public bool Required { get; set; }

		public bool Visible { get; set; }

		public short Version { get; set; }

		public bool Deleted { get; set; }

		public string CustomAttributeName { get; set; }

		public Guid? ParentId { get; set; }

		public bool MRUEnabled { get; set; }

		public Guid? CustomControlId { get; set; }

		public List<FormControlProperty> Properties { get; set; }

		public List<DataValue> DataValues { get; set; }
	}
}
