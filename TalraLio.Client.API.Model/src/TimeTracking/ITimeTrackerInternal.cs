/*
 * Internal view of a tracker, used to set explicit start and stop times and to read them back
 * converted to UTC.
 */
using System;

namespace TalraLio.Client.API.Model.TimeTracking
{
	internal interface ITimeTrackerInternal
	{
		#region Public properties

		Guid StateId { get; }

		#endregion

		#region Public methods

		bool SetStarted(DateTime stopped);

		bool SetStopped(DateTime stopped);

		#endregion

		#region Public properties

		DateTime? StartedUtc { get; }

		DateTime? StoppedUtc { get; }

		#endregion
	}
}
