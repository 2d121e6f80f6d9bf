/*
 * String value attached to a form control container, linked to it by ContainerId.
 */
using System;

namespace TalraLio.Client.API.Model.Export
{
	public class ControlContainerProperty
	{
		public Guid Id { get; set; }

		public Guid ContainerId { get; set; }

		public string Value { get; set; }
	}
}
