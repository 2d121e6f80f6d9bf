/*
 * Tests the telemetry types. A DependencyOperation timed by a hand-set clock must report exactly
 * one dependency record to a recording IClient. The ApplicationInsights Client must accept a
 * caller property keyed with PropertyKeys.UserId without throwing. FlushAsync must report false on
 * a client that was never initialised. The settable clock makes the measured duration exact,
 * instead of depending on real elapsed time.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API.Telemetry;
using TalraLio.Client.API.Telemetry.Operations;
using TalraLio.Client.Logging;
using TalraLio.NetCommon;
using Xunit;

namespace TalraLio.Common.Tests
{
    public class TelemetryTests
    {
        /// <summary>
        /// UtcNow can be set, so the test moves time forward by hand between starting and stopping
        /// the operation.
        /// </summary>
        private class Clock : IDateTimeOffsetWrapper
        {
            public DateTimeOffset UtcNow { get; set; }
        }

        // Records what an operation reports back through IClient.
        private class RecordingClient : IClient
        {
            /// <summary>
            /// Holds one entry per TrackDependency call, keeping only the duration, result code and
            /// success flag. All other arguments are dropped.
            /// </summary>
            public readonly List<(TimeSpan Duration, string ResultCode, bool Success)> Dependencies = new List<(TimeSpan, string, bool)>();

            public void TrackDependency(string dependencyTypeName, string target, string dependencyName, string data, DateTimeOffset startTime, TimeSpan duration, string resultCode, bool success, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null)
                => Dependencies.Add((duration, resultCode, success));

            /// <summary>
            /// The Start methods throw NotSupportedException. If the operation calls any of them,
            /// the test fails with that exception.
            /// </summary>
            public DependencyOperation StartDependencyOperation(string dependencyTypeName, string target, string dependencyName, string data, DateTimeOffset? startTime = null) => throw new NotSupportedException();
            public PageViewOperation StartPageViewOperation(string pageName, Uri targetUrl, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null) => throw new NotSupportedException();
            public RequestOperation StartRequestOperation(string name, DateTimeOffset startTime) => throw new NotSupportedException();
            /// <summary>
            /// The remaining Track and lifecycle members do nothing, and FlushAsync always reports
            /// true.
            /// </summary>
            public void TrackAvailability(string name, DateTimeOffset timeStamp, TimeSpan duration, string runLocation, bool success, string message = null, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null) { }
            public void TrackEvent(string eventName, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null) { }
            public void TrackException(Exception exception, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null) { }
            public void TrackMetric(string name, double value, IDictionary<string, string> properties = null) { }
            public void TrackPageView(string pageName, Uri url = null, DateTimeOffset? startTime = null, TimeSpan? duration = null, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null) { }
            public void TrackRequest(string name, DateTimeOffset startTime, TimeSpan duration, string responseCode, bool success, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null) { }
            public void TrackTrace(string message, SeverityLevel severityLevel, IDictionary<string, string> properties) { }
            public void SetSessionInfo(Guid? companyId, Guid userId, UserRole role) { }
            public void Flush() { }
            public Task<bool> FlushAsync(CancellationToken cancellationToken) => Task.FromResult(true);
            public void Init(Configuration configuration) { }
        }

        [Fact]
        public void DependencyOperationSendsOneRecordTimedByItsClock()
        {
            // The start is fixed at 12:00:00 UTC. Moving the clock forward 3 s before Stop must
            // give a duration of exactly 3 s.
            var clock = new Clock { UtcNow = new DateTimeOffset(2026, 1, 1, 12, 0, 0, TimeSpan.Zero) };
            var client = new RecordingClient();
            using (var operation = new DependencyOperation(client, "HTTP", "localhost", "GET tasks", "/tasks", clock))
            {
                clock.UtcNow = clock.UtcNow.AddSeconds(3);
                // Stop is called, and then Dispose at the end of the using block. Assert.Single
                // below proves that disposing after Stop sends no second record.
                operation.Stop("500", false);
            }

            var record = Assert.Single(client.Dependencies);
            // Derived as 12:00:03 minus 12:00:00 on the test clock.
            Assert.Equal(TimeSpan.FromSeconds(3), record.Duration);
            Assert.Equal("500", record.ResultCode);
            Assert.False(record.Success);
        }

        [Fact]
        public void CallerPropertyNamedLikeAStandardKeyIsLoggedNotThrown()
        {
            // The real client, built over a logger and the system-clock wrapper.
            var logger = new TalraLio.Client.API.Logging.Logger(new NullLogger());
            var client = new TalraLio.Client.API.Telemetry.ApplicationInsights.Client(logger, new DateTimeOffsetWrapper());
            // Init is given a configuration that sets only the computer name.
            client.Init(new Configuration { ComputerName = "test" });

            // A first call with an ordinary property key, as a baseline.
            client.TrackEvent("Login", new Dictionary<string, string> { ["Mode"] = "2.0" });
            // Record.Exception returns null only if the call returns normally. The entry keyed
            // with PropertyKeys.UserId therefore must not make TrackEvent throw.
            Assert.Null(Record.Exception(() =>
                client.TrackEvent("Login", new Dictionary<string, string> { [PropertyKeys.UserId] = "someone" })));
        }

        [Fact]
        public async Task FlushAsyncBeforeInitReturnsFalse()
        {
            var logger = new TalraLio.Client.API.Logging.Logger(new NullLogger());
            var client = new TalraLio.Client.API.Telemetry.ApplicationInsights.Client(logger, new DateTimeOffsetWrapper());

            // The client is built but Init is never called.
            Assert.False(await client.FlushAsync(CancellationToken.None));
        }
    }
}
