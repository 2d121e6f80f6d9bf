/*
 * Collects task telemetry through the session's ITelemetryService. It starts page-view operations
 * tagged with action, task type and source, builds property dictionaries that describe a task, and
 * merges extra properties into them. It also forwards session connection-status changes to
 * telemetry. Once an event aggregator is supplied, it tracks "Login" on LoggedInEvent and, after
 * that, "Logout" plus a flush on ShutdownEvent. EventAggregator is static, so the first
 * InitialiseEventAggregator call from any instance sets it and subscribes, and later calls do
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Telemetry;
using TalraLio.Client.API.Telemetry.Operations;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Core;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.PubSubEvents;
using Model = TalraLio.Client.API.Model;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class TelemetryHelperBase : ITelemetryHelperBase
    {
        /// <summary>
        /// Protected so derived helpers use the same telemetry service.
        /// </summary>
        protected ITelemetryService TelemetryService;

        public TelemetryHelperBase(ISession session)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            TelemetryService = session.GetService<ITelemetryService>();
            // Connection status is forwarded for every change raised after construction.
            session.ConnectionStatusChanged += Session_ConnectionStatusChanged;
        }

        public static IEventAggregator EventAggregator { get; private set; }

        /// <summary>
        /// A null argument throws only while no aggregator has been set; once one is set, the call
        /// is ignored entirely.
        /// </summary>
        public void InitialiseEventAggregator(IEventAggregator eventAggregator)
        {
            if (EventAggregator == null)
            {
                EventAggregator = eventAggregator ?? throw new ArgumentNullException("eventAggregator");

                SubscribeToEvents();
            }
        }

        /// <summary>
        /// Source and TaskType are cast to enums; a value with no matching member shows up as its
        /// number in the properties. A null task surfaces as NullReferenceException, which is
        /// rethrown.
        /// </summary>
        public PageViewOperation TrackTaskPageViewOperation(Model.Task task, string taskAction, string nowOrVoice)
        {
            try
            {
                var source = (DictationSource)task.Source;
                var taskType = (TaskType)task.TaskType;

                // "Mode" is always "2.0" in every property set built here.
                var telemetryProperties = new Dictionary<string, string>
                {
                    {"Mode", "2.0"},
                    {"Action", taskAction},
                    {"Type", taskType.ToString()},
                    {"Source", source.ToString()}
                };

                // nowOrVoice becomes the page-view name; the second argument is passed as null.
                return TelemetryService.StartPageViewOperation(nowOrVoice, null, telemetryProperties);
            }
            catch (NullReferenceException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same as the task overload, but takes the type directly and has no "Source" entry.
        /// </summary>
        public PageViewOperation TrackTaskPageViewOperation(TaskType taskType, string taskAction, string nowOrVoice)
        {
            try
            {
                var telemetryProperties = new Dictionary<string, string>
                {
                    {"Mode", "2.0"},
                    {"Action", taskAction},
                    {"Type", taskType.ToString()}
                };

                return TelemetryService.StartPageViewOperation(nowOrVoice, null, telemetryProperties);
            }
            catch (NullReferenceException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// A null task yields only Mode and Type Normal; otherwise the full set below.
        /// </summary>
        public IDictionary<string, string> CreatePropertiesFromTask(Model.Task task)
        {
            if (task != null)
            {
                // "On Behalf Of" is true when the author differs from the creator.
                var taskOnBehalfOf = task.Author != task.CreatedBy;
                var taskType = (TaskType)task.TaskType;
                // Counts files being added, kept or uploaded that have a path or an auxiliary
                // file; for Marker tasks, files with neither also count. A null Files list gives a
                // null count, which prints as an empty string.
                var numberOfAttachments = task.Files?.Count(x =>
                                                (x.Action == TaskFileAction.Add ||
                                                 x.Action == TaskFileAction.None ||
                                                 x.Action == TaskFileAction.Upload)
                                                && (!string.IsNullOrEmpty(x.FilePath) || x.AuxiliaryFile != null
                                                    || (x.FilePath == null && x.AuxiliaryFile == null &&
                                                        taskType == TaskType.Marker))
                                            );
                // Marker tasks report one fewer: three qualifying files give "2", and zero or a
                // null count is left unchanged.
                if (taskType == TaskType.Marker && numberOfAttachments > 0)
                {
                    numberOfAttachments--;
                }

                // Comments, Effort Estimate and Required By may hold null values when those task
                // fields are null.
                return new Dictionary<string, string>
                {
                    {"Mode", "2.0"},
                    {"Type", taskType.ToString()},
                    {"Task Id", task.Id.ToString()},
                    {"Dictation Length", task.Length.ToString()},
                    {"Attachments", numberOfAttachments.ToString()},
                    {"Comments", task.Comments?.Count.ToString()},
                    {"Effort Estimate", task.EffortEstimate?.ToString()},
                    {"Required By", task.RequiredBy?.ToString()},
                    {"On Behalf Of", taskOnBehalfOf.ToString()},
                    { "Author", task.Author.ToString() },
                    { "Created By", task.CreatedBy.ToString() }
                };
            }

            return new Dictionary<string, string>()
            {
                {"Mode", "2.0"},
                {"Type", TaskType.Normal.ToString()}
            };
        }

        public void AddProperties(Operation operation, Dictionary<string, string> extraProperties)
        {
            operation.AddProperties(extraProperties);
        }

        /// <summary>
        /// initialProperties must be non-null. Existing keys keep their values, and extra
        /// properties only fill keys that are missing; a null extra set does nothing.
        /// </summary>
        public void MergeProperties(IDictionary<string, string> initialProperties,
            IDictionary<string, string> extraProperties)
        {
            if (extraProperties == null)
            {
                return;
            }

            foreach (var pair in extraProperties)
            {
                if (!initialProperties.ContainsKey(pair.Key))
                {
                    initialProperties.Add(pair);
                }
            }
        }

        private void OnLoggedIn(LoggedInEventArgs args)
        {
            TelemetryService.TrackEvent("Login");
            // The shutdown handler is subscribed only after a login, so "Logout" is tracked only
            // for sessions that logged in.
            EventAggregator.GetEvent<ShutdownEvent>().Subscribe(OnShutdown);
        }

        private void OnShutdown(ShutdownEventArgs args)
        {
            TelemetryService.TrackEvent("Logout");
            // Flush after tracking "Logout" so buffered events, including that one, are sent
            // before shutdown.
            TelemetryService.Flush();
        }

        private void SubscribeToEvents()
        {
            EventAggregator.GetEvent<LoggedInEvent>().Subscribe(OnLoggedIn);
        }

        private void Session_ConnectionStatusChanged(object sender, ConnectionStatusChangedArgs args)
        {
            TelemetryService.SetConnectionStatus(args.ConnectionStatus);
        }
    }
}
