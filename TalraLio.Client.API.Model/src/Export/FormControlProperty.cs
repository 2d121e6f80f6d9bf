/*
 * Named string property of a form control, tied to that control by FormControlId.
 */
using System;

namespace TalraLio.Client.API.Model.Export
{
	public class FormControlProperty
	{
		public Guid Id { get; set; }

		public Guid FormControlId { get; set; }

		public string Value { get; set; }

		public string PropertyName { get; set; }
	}
}
