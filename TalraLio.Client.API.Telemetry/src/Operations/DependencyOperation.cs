/*
 * Times a call to an external dependency and reports it through IClient.TrackDependency when
 * stopped. The base constructor sets the start time first, then this constructor rejects a null or
 * whitespace type name, target, name or data. Stop(resultCode, success) records the outcome before
 * stopping; stopping through Dispose alone reports a null result code and success true.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Telemetry.Operations
{
    public class DependencyOperation : Operation
    {
        public DependencyOperation(IClient client,
             string dependencyTypeName, string target, string dependencyName, string data,
            IDateTimeOffsetWrapper dateTimeOffsetWrapper, DateTimeOffset? startTime = null,
            IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null)
            : base(client, dateTimeOffsetWrapper, startTime, properties, metrics)
        {
            // Whitespace-only values are rejected with the same ArgumentNullException as null.
            if (string.IsNullOrWhiteSpace(dependencyTypeName))
            {
                throw new ArgumentNullException(nameof(dependencyTypeName));
            }

            if (string.IsNullOrWhiteSpace(target))
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (string.IsNullOrWhiteSpace(dependencyName))
            {
                throw new ArgumentNullException(nameof(dependencyName));
            }

            if (string.IsNullOrWhiteSpace(data))
            {
                throw new ArgumentNullException(nameof(data));
            }

            this._dependencyTypeName = dependencyTypeName;
            this._target = target;
            this._dependencyName = dependencyName;
            this._data = data;
        }

        private readonly string _dependencyTypeName;
        private readonly string _target;
        private readonly string _dependencyName;
        private readonly string _data;
        private string _resultCode = null;
        private bool _success = true;

        protected override void Track(TimeSpan duration)
        {
            this.Client.TrackDependency(this._dependencyTypeName, this._target, this._dependencyName, this._data,
                this.StartTime, duration, this._resultCode, this._success, this.Properties, this.Metrics);
        }

        /// <summary>
        /// Values set here after the operation has already stopped are stored but not reported,
        /// because the base Stop tracks only once.
        /// </summary>
        public void Stop(string resultCode, bool success)
        {
            this._resultCode = resultCode;
            this._success = success;
            this.Stop();
        }
    }
}
