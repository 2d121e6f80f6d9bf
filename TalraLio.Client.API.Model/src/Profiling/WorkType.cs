/*
 * Profiling work type with optional form and current form instance ids, routing defaults, usage,
 * effort settings and a deadline management switch. IsFavourite is nullable, so an unset value is
 * distinct from false.
 */
using System;
using TalraLio.NetCommon;

namespace TalraLio.Client.API.Model.Profiling
{
	public class WorkType
	{
		public Guid Id { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public IntelligentWorkRouting IWR { get; set; }

		public Guid? FormId { get; set; }

		public Guid? CurrentFormInstanceId { get; set; }

		public WorkTypeUsage Usage { get; set; }

		public bool Disabled { get; set; }

		public double EffortMultiplier { get; set; }

		public TimeSpan DefaultEffort { get; set; }

		public bool DeadlineManagement { get; set; }

		public string Filename { get; set; }

		public bool? IsFavourite { get; set; }
	}
}
