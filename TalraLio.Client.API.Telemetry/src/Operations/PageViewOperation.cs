/*
 * Times a page view from construction to Stop or Dispose, and reports it through
 * IClient.TrackPageView with the page name, the optional URL and the stored properties and
 * metrics.
 */
namespace TalraLio.Client.API.Telemetry.Operations
{
    using System;
    using System.Collections.Generic;

    public class PageViewOperation : Operation
    {
        /// <summary>
        /// The start comes from the local DateTime.Now, converted to a DateTimeOffset, not from the
        /// wrapper, while the end uses the wrapper's UtcNow. The subtraction compares instants, so
        /// the local offset does not skew the duration.
        /// </summary>
        public PageViewOperation(IClient client,
            string pageName, Uri pageUrl,
            IDateTimeOffsetWrapper dateTimeOffsetWrapper, 
            IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null)
            : base(client, dateTimeOffsetWrapper, startTime: DateTime.Now, properties: properties, metrics: metrics)
        {
            if (string.IsNullOrWhiteSpace(pageName))
            {
                throw new ArgumentNullException(nameof(pageName));
            }

            this._pageName = pageName;
            this._pageUrl = pageUrl;
        }

        private readonly String _pageName;
        private readonly Uri _pageUrl;

        protected override void Track(TimeSpan duration)
        {
            this.Client.TrackPageView(this._pageName, this._pageUrl, this.StartTime, duration, this.Properties, this.Metrics);
        }

        /// <summary>
        /// Makes the protected base Stop public, since a page view has no result code to record.
        /// </summary>
        public new void Stop()
        {
            base.Stop();
        }
    }
}
