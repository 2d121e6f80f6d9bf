/*
 * Times a request and reports it through IClient.TrackRequest on the first Stop or Dispose; the
 * name must not be null or whitespace. Stop(responseCode, success) sets the outcome first.
 * Disposing without it reports a null response code and success true, and values set after the
 * first stop are not reported.
 */
namespace TalraLio.Client.API.Telemetry.Operations
{
    using System;
    using System.Collections.Generic;

    public class RequestOperation : Operation
    {
        public RequestOperation(IClient client, string name,
            IDateTimeOffsetWrapper dateTimeOffsetWrapper, DateTimeOffset? startTime = null,
            IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null)
            : base(client, dateTimeOffsetWrapper, startTime, properties, metrics)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            this._name = name;
        }

        private readonly string _name;
        private string _responseCode = null;
        private bool _success = true;

        protected override void Track(TimeSpan duration)
        {
            this.Client.TrackRequest(this._name, this.StartTime, duration, this._responseCode, this._success, this.Properties, this.Metrics);
        }

        public void Stop(string responseCode, bool success)
        {
            this._responseCode = responseCode;
            this._success = success;
            this.Stop();
        }
    }
}
