/*
 * Sends application telemetry through an Application Insights TelemetryClient built from a
 * Configuration. Init must run first: it stores the Configuration and creates the SDK client,
 * which is disabled when no instrumentation key is set. Each Track method builds one SDK telemetry
 * item. It copies the caller's properties and then the standard properties from the current
 * Configuration into the item, adds metrics, and hands the item to the SDK client. The Start
 * methods instead return Operation objects that time a span and call back into the matching Track
 * method when stopped. Failures while building or sending are passed to the logger by LogOnFailure
 * and are not thrown to the caller.
 */
namespace TalraLio.Client.API.Telemetry.ApplicationInsights
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using TalraLio.Client.API.Telemetry.Operations;
    using TalraLio.NetCommon;
    using Microsoft.ApplicationInsights;
    using Microsoft.ApplicationInsights.DataContracts;
    using Microsoft.ApplicationInsights.Extensibility;
    using ILogger = Logging.ILogger;

    public class Client : IClient
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Clock handed to every operation this client starts; none of the Track methods read it.
        /// </summary>
        private IDateTimeOffsetWrapper _dateTimeOffsetWrapper;

        public Client(ILogger logger, IDateTimeOffsetWrapper dateTimeOffsetWrapper)
        {
            this._logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this._dateTimeOffsetWrapper = dateTimeOffsetWrapper ?? throw new ArgumentNullException(nameof(dateTimeOffsetWrapper));
        }

        /// <summary>
        /// Null until Init runs. SetSessionInfo changes this object in place, and every Track call
        /// reads it again, so later telemetry carries the updated company, user and role.
        /// </summary>
        public Configuration Configuration { get; private set; }

        public void Init(Configuration configuration)
        {
            this.Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            // A null key is passed to the SDK as an empty string. A null or whitespace key sets
            // DisableTelemetry, so items are still built and handed to the SDK client, but the SDK
            // does not send them.
            TelemetryConfiguration telemetryClientConfiguration = new TelemetryConfiguration(this.Configuration.InstrumentationKey ?? string.Empty)
            {
                DisableTelemetry = string.IsNullOrWhiteSpace(this.Configuration.InstrumentationKey)
            };
            this._telemetryClient = new TelemetryClient(telemetryClientConfiguration);
            // Tags every item from this client with the configured computer name as the cloud role
            // instance.
            this._telemetryClient.Context.Cloud.RoleInstance = this.Configuration.ComputerName;
        }

        private TelemetryClient _telemetryClient;

        /// <summary>
        /// Writes straight into the Configuration stored by Init, so it must follow Init; before
        /// Init, Configuration is null and the first assignment throws to the caller.
        /// </summary>
        public void SetSessionInfo(Guid? companyId, Guid userId, UserRole role)
        {
            Configuration.CompanyId = companyId;
            Configuration.UserId = userId;
            Configuration.UserRole = role;
        }

        public void Flush()
        {
            // Exceptions from the SDK flush are logged and swallowed, including the one raised
            // when Init has not yet created the client.
            this.LogOnFailure(() => this._telemetryClient.Flush());
        }

        /// <summary>
        /// Returns false in two cases, and logs the exception in both: starting the flush throws
        /// (LogOnFailure then yields null), or the awaited task faults or is canceled. Otherwise it
        /// returns the SDK's own result.
        /// </summary>
        public async Task<bool> FlushAsync(CancellationToken cancellationToken)
        {
            Task<bool> flushTask = this.LogOnFailure(() => this._telemetryClient.FlushAsync(cancellationToken));
            if (flushTask == null)
            {
                return false;
            }

            try
            {
                return await flushTask;
            }
            catch (Exception e)
            {
                this._logger.Error(e);
                return false;
            }
        }

        public void TrackAvailability(string name, DateTimeOffset timeStamp, TimeSpan duration, string runLocation,
            bool success,
            string message = null, IDictionary<string, string> properties = null,
            IDictionary<string, double> metrics = null)
        {
            AvailabilityTelemetry availabilityTelemetry = new AvailabilityTelemetry
            {
                Name = name,
                Timestamp = timeStamp,
                Duration = duration,
                RunLocation = runLocation,
                Success = success,
                Message = message,
            };
            // Caller properties go in first; the standard keys are then added with Add, so a
            // caller key with the same name throws there, and that failure is logged by LogOnFailure.
            this.LogOnFailure(() => availabilityTelemetry.AddAll(properties)
                .AddStandardProperties(this.Configuration));
            // Metrics are added outside LogOnFailure; AddAll skips a null dictionary and
            // overwrites repeated keys.
            availabilityTelemetry.AddAll(metrics);

            // Sending is wrapped on its own, so an item whose properties failed part way is still
            // tracked with the keys added before the failure.
            this.LogOnFailure(() => this._telemetryClient.TrackAvailability(availabilityTelemetry));
        }

        public void TrackDependency(string dependencyTypeName, string target, string dependencyName, string data,
            DateTimeOffset startTime, TimeSpan duration, string resultCode, bool success,
            IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null)
        {
            DependencyTelemetry dependencyTelemetry = new DependencyTelemetry
            {
                Type = dependencyTypeName,
                Target = target,
                Name = dependencyName,
                Data = data,
                Timestamp = startTime,
                Duration = duration,
                ResultCode = resultCode,
                Success = success,
            };
            this.LogOnFailure(() => dependencyTelemetry.AddAll(properties)
                .AddStandardProperties(this.Configuration));
            dependencyTelemetry.AddAll(metrics);

            this.LogOnFailure(() => this._telemetryClient.TrackDependency(dependencyTelemetry));
        }

        /// <summary>
        /// The returned operation takes its start from startTime or from the wrapper clock, and
        /// calls TrackDependency on this client when stopped or disposed.
        /// </summary>
        public DependencyOperation StartDependencyOperation(string dependencyTypeName, string target, string dependencyName, string data, DateTimeOffset? startTime = null)
        {
            return new DependencyOperation(this, dependencyTypeName, target, dependencyName, data, this._dateTimeOffsetWrapper, startTime);
        }

        /// <summary>
        /// PageViewOperation keeps the given properties and metrics dictionaries and reads them
        /// when it stops, ending in TrackPageView.
        /// </summary>
        public PageViewOperation StartPageViewOperation(string pageName, Uri targetUrl,
            IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null)
        {
            return new PageViewOperation(this, pageName, targetUrl, this._dateTimeOffsetWrapper, properties, metrics);
        }

        public void TrackEvent(string eventName, IDictionary<string, string> properties = null,
            IDictionary<string, double> metrics = null)
        {
            EventTelemetry eventTelemetry = new EventTelemetry
            {
                Name = eventName,
            };
            // Set before the caller's properties, and AddAll assigns by indexer, so a caller entry
            // under the Category key replaces UserAction instead of throwing. Example: properties
            // {Category: Technical} produce an event whose Category is Technical.
            eventTelemetry.Properties[PropertyKeys.Category] = Telemetry.Categories.UserAction;
            this.LogOnFailure(() => eventTelemetry.AddAll(properties)
                .AddStandardProperties(this.Configuration));
            eventTelemetry.AddAll(metrics);

            this.LogOnFailure(() => this._telemetryClient.TrackEvent(eventTelemetry));
        }

        public void TrackException(Exception exception, IDictionary<string, string> properties = null,
            IDictionary<string, double> metrics = null)
        {
            // Only this method checks for a missing configuration; the others log the failure of the
            // first standard property.
            if (this.Configuration == null)
            {
                this._logger.Error(
                    $"{nameof(Telemetry)} cannot track exceptions. {nameof(Configuration)} could not be initialized.");
                return;
            }

            ExceptionTelemetry exceptionTelemetry = new ExceptionTelemetry
            {
                Exception = exception,
            };
            this.LogOnFailure(() => exceptionTelemetry.AddAll(properties)
                .AddStandardProperties(this.Configuration));
            exceptionTelemetry.AddAll(metrics);

            this.LogOnFailure(() => this._telemetryClient.TrackException(exceptionTelemetry));
        }

        public void TrackMetric(string name, double value, IDictionary<string, string> properties = null)
        {
            // The single value is recorded as Sum; this method takes no metrics dictionary, so
            // only properties are merged.
            MetricTelemetry metricTelemetry = new MetricTelemetry
            {
                Name = name,
                Sum = value
            };
            this.LogOnFailure(() => metricTelemetry.AddAll(properties)
                .AddStandardProperties(this.Configuration));
            this.LogOnFailure(() => this._telemetryClient.TrackMetric(metricTelemetry));
        }

        public void TrackPageView(string pageName, Uri url = null,
            DateTimeOffset? startTime = null, TimeSpan? duration = null,
            IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null)
        {
            // A missing start is taken from the system clock directly rather than from the
            // wrapper, and a missing duration is sent as zero.
            PageViewTelemetry pageViewTelemetry = new PageViewTelemetry()
            {
                Name = pageName,
                Timestamp = startTime ?? DateTimeOffset.UtcNow,
                Url = url,
                Duration = duration ?? TimeSpan.Zero
            };
            this.LogOnFailure(() => pageViewTelemetry.AddAll(properties)
                .AddStandardProperties(this.Configuration));
            pageViewTelemetry.AddAll(metrics);

            this.LogOnFailure(() => this._telemetryClient.TrackPageView(pageViewTelemetry));
        }

        public void TrackRequest(string name, DateTimeOffset startTime, TimeSpan duration, string responseCode,
            bool success, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null)
        {
            RequestTelemetry requestTelemetry = new RequestTelemetry()
            {
                Name = name,
                Timestamp = startTime,
                Duration = duration,
                ResponseCode = responseCode,
                Success = success
            };
            this.LogOnFailure(() => requestTelemetry.AddAll(properties)
                .AddStandardProperties(this.Configuration));
            requestTelemetry.AddAll(metrics);

            this.LogOnFailure(() => this._telemetryClient.TrackRequest(requestTelemetry));
        }

        /// <summary>
        /// startTime is always supplied here, so the wrapper clock only measures the end.
        /// </summary>
        public RequestOperation StartRequestOperation(string name, DateTimeOffset startTime)
        {
            return new RequestOperation(this, name, this._dateTimeOffsetWrapper, startTime: startTime);
        }

        public void TrackTrace(string message, TalraLio.Client.API.Telemetry.SeverityLevel severityLevel, IDictionary<string, string> properties)
        {
            // Casts by underlying value, which works only while both enums list Verbose through
            // Critical in the same order; Warning (2) becomes the SDK's Warning (2).
            SeverityLevel telemetrySeverityLevel = (SeverityLevel)severityLevel;
            TraceTelemetry traceTelemetry = new TraceTelemetry
            {
                Message = message,
                SeverityLevel = telemetrySeverityLevel
            };
            // Traces have no metrics step; properties may still be null, since AddAll skips null.
            this.LogOnFailure(() => traceTelemetry.AddAll(properties)
                .AddStandardProperties(this.Configuration));

            this.LogOnFailure(() => this._telemetryClient.TrackTrace(traceTelemetry));
        }
        
        /// <summary>
        /// Adapts an Action to the generic overload by returning true, so both overloads share one
        /// try/catch.
        /// </summary>
        private void LogOnFailure(Action action)
        {
            LogOnFailure(() =>
            {
                action();
                return true;
            });
        }

        /// <summary>
        /// Runs func and returns its result. On any exception it logs the exception and returns
        /// default(T): null for the Task in FlushAsync, and false for the bool from the Action
        /// wrapper.
        /// </summary>
        private T LogOnFailure<T>(Func<T> func)
        {
            try
            {
                return func();
            }
            catch (Exception e)
            {
                this._logger.Error(e);
            }

            return default(T);
        }
    }
}
