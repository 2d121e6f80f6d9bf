/*
 * Root of an exported form: id, instance, version and name, plus title settings and pages. Pages
 * nest sections, sections nest control containers, and containers nest controls.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Model.Export
{
	public class Form
	{
		public Guid Id { get; set; }

		public Guid InstanceId { get; set; }

		public int Version { get; set; }

		public string FormName { get; set; }

		public bool Deleted { get; set; }

		public List<FormTitleSetting> FormTitleSettings { get; set; }

		public List<FormPage> Pages { get; set; }

		public string ServiceProviderId { get; set; }

		public bool IsReadOnly { get; set; }
	}
}
