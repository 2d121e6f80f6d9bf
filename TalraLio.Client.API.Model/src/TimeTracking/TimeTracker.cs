/*
 * Tracks one timing interval and the accumulated effort for a state id, reading the clock through
 * an injectable IDateTimeWrapper. Start succeeds once until Reset, and Stop only after Start and
 * only once. SetStarted and SetStopped accept explicit times but refuse a stop earlier than the
 * start. TotalEffort is separate from the interval and changes only through AddEffort or Reset.
 */
using System;

namespace TalraLio.Client.API.Model.TimeTracking
{
	internal class TimeTracker : ITimeTracker, ITimeTrackerInternal
	{
		private readonly IDateTimeWrapper _dateTimeWrapper;

		#region Constructors

		internal TimeTracker(Guid stateId) : this(stateId, new DateTimeWrapper())
		{
		}

		internal TimeTracker(Guid stateId, IDateTimeWrapper dateTimeWrapper)
		{
			// A null clock is rejected up front, because Start and Stop read from it.
			if (dateTimeWrapper == null)
			{
				throw new ArgumentNullException(nameof(dateTimeWrapper));
			}

			_dateTimeWrapper = dateTimeWrapper;

			this.StateId = stateId;
		}

		#endregion

		public bool Start()
		{
			// A second Start without Reset returns false and keeps the first timestamp.
			if (this.Started != null)
			{
				return false;
			}

			this.Started = _dateTimeWrapper.Now;

			return true;
		}

		public bool Stop()
		{
			if (this.Started == null || this.Stopped != null)
			{
				return false;
			}

			this.Stopped = _dateTimeWrapper.Now;

			return true;
		}

		public void AddEffort(TimeSpan effort)
		{
			// Negative spans are added as given and can reduce the total.
			this.TotalEffort += effort;
		}

		public void Reset()
		{
			this.Started = null;

			this.Stopped = null;

			this.TotalEffort = TimeSpan.Zero;
		}

		#region Public properties

		public DateTime? Started { get; set; }

		public DateTime? Stopped { get; set; }

		public TimeSpan TotalEffort { get; set; }

		public TimeSpan? SourceTimezone { get; set; }

		public Guid StateId { get; set; }

		/// <summary>
		/// Converted on read, so a Started value of Local or Unspecified kind is treated as local
		/// time.
		/// </summary>
		public DateTime? StartedUtc => Started?.ToUniversalTime();

		public DateTime? StoppedUtc => Stopped?.ToUniversalTime();

		#endregion

		#region Public methods

		public bool SetStarted(DateTime started)
		{
			if (this.Stopped != null)
			{
				// Equal times pass; for example, Stopped 10:00 with started 10:30 fails, while
				// 09:30 succeeds.
				if (this.Stopped.Value < started)
				{
					return false;
				}
			}

			this.Started = started;

			return true;
		}

		public bool SetStopped(DateTime stopped)
		{
			// Unlike SetStarted, this requires a start to already exist.
			if (this.Started == null || stopped < this.Started)
			{
				return false;
			}

			this.Stopped = stopped;

			return true;
		}

		#endregion
	}
}
