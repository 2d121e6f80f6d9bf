/*
 * One ordered part of a form title, built from prefix, custom attribute and suffix strings and
 * tied to a form instance.
 */
using System;

namespace TalraLio.Client.API.Model.Export
{
	public class FormTitleSetting
	{
		public Guid Id { get; set; }

		public Guid InstanceId { get; set; }

		public int Order { get; set; }

		public string Prefix { get; set; }

		public string CustomAttribute { get; set; }

		public string Suffix { get; set; }
	}
}
