/*
 * Public contract for timing work. Start and Stop record timestamps and report through bool
 * whether they took effect. Reset clears the tracker, and AddEffort adds to TotalEffort.
 */
using System;

namespace TalraLio.Client.API.Model.TimeTracking
{
	public interface ITimeTracker
	{
		#region Public properties

		DateTime? Started { get; set; }

		DateTime? Stopped { get; set; }

		TimeSpan TotalEffort { get; set; }

		Guid StateId { get; set; }

		TimeSpan? SourceTimezone { get; set; }

		#endregion

		#region Public methods

		bool Start();

		bool Stop();

		void Reset();

		void AddEffort(TimeSpan effort);

		#endregion
	}
}
