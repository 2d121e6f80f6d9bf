/*
 * Defines the telemetry surface that Operation and its subclasses depend on; Client implements it
 * over Application Insights. Callers either report a finished item directly through a Track
 * method, or start an operation that measures its own duration and later calls TrackDependency,
 * TrackPageView or TrackRequest. Init sets up the channel, SetSessionInfo updates the user data
 * stamped on later items, and Flush or FlushAsync push buffered items out.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.NetCommon;

namespace TalraLio.Client.API.Telemetry
{
    using TalraLio.Client.API.Telemetry.Operations;

    public interface IClient
    {
        /// <summary>
        /// Each Start method returns an operation that reports through this interface when stopped
        /// or disposed.
        /// </summary>
        DependencyOperation StartDependencyOperation(string dependencyTypeName, string target, string dependencyName, string data, DateTimeOffset? startTime = null);
        PageViewOperation StartPageViewOperation(string pageName, Uri targetUrl, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null);
        RequestOperation StartRequestOperation(string name, DateTimeOffset startTime);

        void TrackAvailability(string name, DateTimeOffset timeStamp, TimeSpan duration, string runLocation, bool success, string message = null, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null);
        void TrackDependency(string dependencyTypeName, string target, string dependencyName, string data, DateTimeOffset startTime, TimeSpan duration, string resultCode, bool success, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null);
        void TrackEvent(string eventName, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null);
        void TrackException(Exception exception, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null);
        void TrackMetric(string name, double value, IDictionary<string, string> properties = null);        
        void TrackPageView(string pageName, Uri url = null, DateTimeOffset? startTime = null, TimeSpan? duration = null, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null);
        void TrackRequest(string name, DateTimeOffset startTime, TimeSpan duration, string responseCode, bool success, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null);
        /// <summary>
        /// Unlike the other Track methods, properties has no default and must be passed, though it
        /// may be null.
        /// </summary>
        void TrackTrace(string message, SeverityLevel severityLevel, IDictionary<string, string> properties);

        void SetSessionInfo(Guid? companyId, Guid userId, UserRole role);
        void Flush();
        Task<bool> FlushAsync(CancellationToken cancellationToken);

        /// <summary>Sets up the channel for the site and user (018 calls it at logon, online and offline).</summary>
        void Init(Configuration configuration);
    }
}
