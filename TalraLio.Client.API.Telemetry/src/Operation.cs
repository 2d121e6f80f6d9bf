/*
 * Base for timed telemetry. The constructor fixes a start time and the property and metric
 * dictionaries. The first Stop, reached directly or through Dispose, measures the elapsed time
 * with the same clock and passes it to the subclass's Track, which reports to the IClient. Later
 * Stop calls do nothing.
 */
namespace TalraLio.Client.API.Telemetry
{
    using System;
    using System.Collections.Generic;

    public abstract class Operation : IDisposable
    {
        private readonly IDateTimeOffsetWrapper _dateTimeOffsetWrapper;
        private bool _isStopped;

        public Operation(IClient client, IDateTimeOffsetWrapper dateTimeOffsetWrapper,
            DateTimeOffset? startTime = null, IDictionary<string, string> properties = null,
            IDictionary<string, double> metrics = null)
        {
            this.Client = client ?? throw new ArgumentNullException(nameof(client));
            this._dateTimeOffsetWrapper = dateTimeOffsetWrapper ?? throw new ArgumentNullException(nameof(dateTimeOffsetWrapper));
            this.StartTime = startTime ?? this._dateTimeOffsetWrapper.UtcNow;
            // The caller's dictionaries are stored as given rather than copied, so changes the
            // caller makes before Stop appear in the tracked item.
            this.Properties = properties ?? new Dictionary<string, string>();
            this.Metrics = metrics ?? new Dictionary<string, double>();
        }

        protected readonly IClient Client;
        protected readonly DateTimeOffset StartTime;
        protected readonly IDictionary<string, string> Properties;
        protected readonly IDictionary<string, double> Metrics;

        protected void Stop()
        {
            if (this._isStopped)
            {
                return;
            }

            this._isStopped = true;

            // Elapsed time from StartTime to the clock's now: a start of 10:00:00 and a stop at
            // 10:00:02.5 give 2.5 s. A start time later than now yields a negative duration.
            TimeSpan duration = this._dateTimeOffsetWrapper.UtcNow.Subtract(this.StartTime);

            this.Track(duration);
        }

        protected abstract void Track(TimeSpan duration);

#region IDisposable

        public void Dispose()
        {
            this.Stop();
        }

        #endregion

        /// <summary>
        /// Uses Add, so a key already present throws, and a null argument throws as well; entries
        /// added after Stop are never reported.
        /// </summary>
        public void AddProperties(IDictionary<string, string> properties)
        {
            foreach (var item in properties)
            {
                this.Properties.Add(item);
            }
        }
    }
}
