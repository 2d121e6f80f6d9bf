/*
 * Wraps a telemetry client for the session. Each tracking, operation, session and flush call is
 * passed straight to the client with the same arguments. The only logic of its own is
 * SetConnectionStatus, which turns changes of the connection status into a ConnectionStatusChanged
 * event. The last status seen is kept in one field, so repeated reports of the same status send
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API.Telemetry;
using TalraLio.Client.API.Telemetry.Operations;
using TalraLio.NetCommon;

namespace TalraLio.Client.API.Services
{
    /// <summary>
    /// The session's telemetry service: hands every call on to the telemetry client and records
    /// changes of the connection status as an event.
    /// </summary>
    internal class TelemetryService : ITelemetryService
    {
        /// <summary>
        /// The client that every call is forwarded to; it is set once in the constructor and never
        /// replaced.
        /// </summary>
        private readonly IClient _client;
        /// <summary>
        /// The last status tracked. It is null until the first call, so the first status reported
        /// is always recorded as an event.
        /// </summary>
        private ConnectionStatus? _connectionStatus;

        public TelemetryService(IClient client)
        {
            // A null client fails here, not on the first forwarded call.
            _client = client ?? throw new ArgumentNullException(nameof(client));
        }

        public void SetConnectionStatus(ConnectionStatus status)
        {
            // Equal statuses are skipped, so reporting Connected, Connected, Disconnected sends
            // two events, not three.
            if (_connectionStatus == status)
            {
                return;
            }

            // The field is updated before the event is sent, so if TrackEvent throws, a repeat of
            // the same status is still skipped.
            _connectionStatus = status;
            // The status is sent as its enum name under the Status property, with no metrics.
            _client.TrackEvent("ConnectionStatusChanged", new Dictionary<string, string> { { "Status", status.ToString() } });
        }

        /// <summary>
        /// Returns the operation object that the client creates, unchanged.
        /// </summary>
        public DependencyOperation StartDependencyOperation(string dependencyTypeName, string target, string dependencyName, string data, DateTimeOffset? startTime = null) =>
            _client.StartDependencyOperation(dependencyTypeName, target, dependencyName, data, startTime);

        public PageViewOperation StartPageViewOperation(string pageName, Uri targetUrl, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null) =>
            _client.StartPageViewOperation(pageName, targetUrl, properties, metrics);

        public RequestOperation StartRequestOperation(string name, DateTimeOffset startTime) =>
            _client.StartRequestOperation(name, startTime);

        public void TrackAvailability(string name, DateTimeOffset timeStamp, TimeSpan duration, string runLocation, bool success, string message = null, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null) =>
            _client.TrackAvailability(name, timeStamp, duration, runLocation, success, message, properties, metrics);

        public void TrackDependency(string dependencyTypeName, string target, string dependencyName, string data, DateTimeOffset startTime, TimeSpan duration, string resultCode, bool success, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null) =>
            _client.TrackDependency(dependencyTypeName, target, dependencyName, data, startTime, duration, resultCode, success, properties, metrics);

        public void TrackEvent(string eventName, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null) =>
            _client.TrackEvent(eventName, properties, metrics);

        public void TrackException(Exception exception, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null) =>
            _client.TrackException(exception, properties, metrics);

        public void TrackMetric(string name, double value, IDictionary<string, string> properties = null) =>
            _client.TrackMetric(name, value, properties);

        public void TrackPageView(string pageName, Uri url = null, DateTimeOffset? startTime = null, TimeSpan? duration = null, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null) =>
            _client.TrackPageView(pageName, url, startTime, duration, properties, metrics);

        public void TrackRequest(string name, DateTimeOffset startTime, TimeSpan duration, string responseCode, bool success, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null) =>
            _client.TrackRequest(name, startTime, duration, responseCode, success, properties, metrics);

        /// <summary>
        /// Unlike the other Track methods, properties has no default here, so callers must pass it,
        /// even as null.
        /// </summary>
        public void TrackTrace(string message, SeverityLevel severityLevel, IDictionary<string, string> properties) =>
            _client.TrackTrace(message, severityLevel, properties);

        public void SetSessionInfo(Guid? companyId, Guid userId, UserRole role) =>
            _client.SetSessionInfo(companyId, userId, role);

        public void Init(TalraLio.Client.API.Telemetry.Configuration configuration) => _client.Init(configuration);

        public void Flush() => _client.Flush();

        /// <summary>
        /// Returns the client's task directly, so its result and any cancellation come from the
        /// client.
        /// </summary>
        public Task<bool> FlushAsync(CancellationToken cancellationToken) => _client.FlushAsync(cancellationToken);
    }
}
