/*
 * Receives telemetry that the embedded web page POSTs to a local host address and turns it into
 * calls on the client's telemetry service or into application events. Match accepts the request.
 * Handle takes the telemetry kind from the third URL path segment, deserializes the body into the
 * matching model and forwards its fields to the service on a thread-pool task. Task events go
 * through HandleTrackEvent instead: send, save and discard become published events, and any other
 * name is tracked as a plain event. A successful request always ends with a 204 No Content
 * response.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Telemetry;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Module.Tasks.Models.Telemetry;
using TalraLio.Shared.WebBrowserControl;
using Microsoft.Practices.Prism.PubSubEvents;
using Unity;
using Newtonsoft.Json;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace TalraLio.Module.Tasks.Interceptors
{
    internal class PostTelemetryHandler : RequestHandlerBase
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IModelConverter _modelConverter;
        /// <summary>
        /// Not set by the constructor; Handle fetches it from the session on the first request and
        /// reuses it afterwards, so it stays null until a request has been handled.
        /// </summary>
        private ITelemetryService _telemetryService;

        public override string UriMatch { get; set; } = @"https?://local.talralio.com.*telemetry.*";

        public override HttpMethod[] Methods => new[] { HttpMethod.Post };

        public PostTelemetryHandler(IUnityContainer container) : base(container.Resolve<ISession>(), container.Resolve<IJsonSerializer>())
        {
            _eventAggregator = container.Resolve<IEventAggregator>() ?? throw new NullReferenceException(nameof(_eventAggregator));
            _modelConverter = container.Resolve<IModelConverter>() ?? throw new NullReferenceException(nameof(_modelConverter));
        }

        public override IWebViewRequestInterceptor Match(Uri uriToMatch, HttpMethod webMethodMatch)
        {
            if (webMethodMatch == HttpMethod.Post && Regex.IsMatch(uriToMatch.ToString(), UriMatch) && uriToMatch.Segments.Length >= 3)
                return this;

            return null;
        }

        /// <summary>
        /// Handle the telemetry requests,
        /// return null to pass to another handler or server.
        /// </summary>
        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        {
            // Repeats the segment check from Match, so a request that reaches Handle without going
            // through Match is passed on rather than failing on the index below.
            if (request.Uri.Segments.Count() < 3) return null;

            if (_telemetryService == null)
            {
                _telemetryService = Session.GetService<ITelemetryService>();
            }

            var json = request.Body;
            // The trailing slash is trimmed so that ".../telemetry/Event/" still yields "Event".
            // Enum.Parse is case-sensitive and throws ArgumentException for an unknown name, so
            // such a request fails instead of being passed on.
            var telemetryTypeName = request.Uri.Segments[2].TrimEnd('/');
            var telemetryType = Enum.Parse(typeof(TelemetryType), telemetryTypeName);

            // The tracking calls run on the thread pool and are awaited. Deserialization or
            // service exceptions surface at this await and NoContent is not returned.
            await Task.Run(
                () =>
            {
                switch ((TelemetryType) telemetryType)
                {
                    case TelemetryType.Dependency:
                        var dependency = JsonSerializer.Deserialize<Dependency>(json);
                        // Duration arrives in milliseconds, so a value of 250 becomes a TimeSpan
                        // of 0.25 seconds.
                        _telemetryService.TrackDependency(dependency.DependencyTypeName, dependency.Target, dependency.DependencyName, dependency.Data,
                            dependency.StartTime, TimeSpan.FromMilliseconds(dependency.Duration), dependency.ResultCode, dependency.Success, dependency.Properties,
                            dependency.Metrics);
                        break;

                    case TelemetryType.TaskEvent:
                        var taskEvent = JsonSerializer.Deserialize<TaskEvent>(json);
                        HandleTrackEvent(taskEvent);
                        break;

                    case TelemetryType.Event:
                        var eventItem = JsonSerializer.Deserialize<Event>(json);
                        _telemetryService.TrackEvent(eventItem.Name, eventItem.Properties, eventItem.Metrics);
                        break;

                    case TelemetryType.Metric:
                        var metric = JsonSerializer.Deserialize<Metric>(json);
                        _telemetryService.TrackMetric(metric.Name, metric.Sum, metric.Properties);
                        break;

                    case TelemetryType.PageView:
                        var pageView = JsonSerializer.Deserialize<PageView>(json);
                        // The Uri constructor throws for a null or relative TargetUrl, which fails
                        // the whole request.
                        _telemetryService.TrackPageView(pageView.PageName, new Uri(pageView.TargetUrl), pageView.StartTime,
                            TimeSpan.FromMilliseconds(pageView.Duration), pageView.Properties, pageView.Metrics);
                        break;

                    case TelemetryType.Trace:
                        var trace = JsonSerializer.Deserialize<Trace>(json);
                        _telemetryService.TrackTrace(trace.Message, trace.SeverityLevel, trace.Properties);
                        break;

                    // Reached by any TelemetryType value that has no case above, even though the
                    // name parsed successfully.
                    default:
                        throw new NotImplementedException($"Unsupported telemetry type: {(TelemetryType) telemetryType}");
                }
            });

            return NoContent();
        }

        /// <summary>
        /// Converts the task carried by a task event and chooses what to do from the event name.
        /// The three recognised names become Prism events for other parts of the client, and any
        /// other name goes to the telemetry service.
        /// </summary>
        private void HandleTrackEvent(TaskEvent taskEvent)
        {
            var task = _modelConverter.Convert(taskEvent.Task);

            // Names are compared case-sensitively, so "save" falls through to the default branch.
            switch (taskEvent.Name)
            {
                case "Send":
                    _eventAggregator.GetEvent<TelemetryTaskSendEvent>().Publish(new TelemetryTaskSendEventArgs(task, taskEvent.Properties));
                    break;

                case "Save":
                    // The boolean tells subscribers how the task was closed: true for Save here,
                    // false for Discard below.
                    _eventAggregator.GetEvent<TelemetryTaskClosedEvent>().Publish(new TelemetryTaskClosedEventArgs(true, task, taskEvent.Properties));
                    break;

                case "Discard":
                    _eventAggregator.GetEvent<TelemetryTaskClosedEvent>().Publish(new TelemetryTaskClosedEventArgs(false, task, taskEvent.Properties));
                    break;

                default:
                    _telemetryService.TrackEvent(taskEvent.Name, taskEvent.Properties, taskEvent.Metrics);
                    break;
            }
        }
    }
}
