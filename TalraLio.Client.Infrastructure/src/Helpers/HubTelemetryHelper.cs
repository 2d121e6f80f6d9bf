/*
 * Turns application events published on the Prism event aggregator into telemetry events. The
 * constructor hands the session to the base class. Only when the base has no aggregator yet does
 * it store the one passed in and subscribe every handler. Each handler chooses an event name,
 * builds an optional dictionary of string properties and calls TelemetryService.TrackEvent. The
 * task-based handlers start from the base class's CreatePropertiesFromTask and can add
 * caller-supplied properties through MergeProperties.
 */
using TalraLio.Client.API;
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Telemetry;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Helpers
{
    public class HubTelemetryHelper : TelemetryHelperBase, IHubTelemetryHelper
    {
        public HubTelemetryHelper(ISession session, IEventAggregator eventAggregator)
           : base(session)
        {
            // When EventAggregator is already set, the aggregator passed in is not stored and no
            // handler is subscribed by this instance.
            if (EventAggregator == null)
            {
                base.InitialiseEventAggregator(eventAggregator);

                SubscribeToEvents();
            }
        }

        private void OnImportFile(ImportFileEventArgs args)
        {
            if (args == null) { return; }

            // Numbers and flags are recorded as their ToString text, and "Version" is always the
            // fixed text "2.0".
            var properties = new Dictionary<string, string>() { { "Version", "2.0" }, { "Dictation Length", args.DictationLength.ToString() }, { "File Type", args.FileType }, { "Password protected", args.Confidential.ToString() } };

            TelemetryService.TrackEvent("Import Voice File", properties);
        }

        /// <summary>
        /// The argument is not read, so only the occurrence is tracked, with no properties. The
        /// same holds for the unlocked, canceled and deleted handlers below.
        /// </summary>
        private void OnTasksRecalled(TasksRecalledEventArgs args)
        {
            TelemetryService.TrackEvent("Tasks Recalled");
        }

        private void OnTasksUnlocked(TasksUnlockedEventArgs args)
        {
            TelemetryService.TrackEvent("Tasks Unlocked");
        }

        private void OnTasksCanceled(TasksCanceledEventArgs args)
        {
            TelemetryService.TrackEvent("Tasks Canceled");
        }

        private void OnDeleteTasks(TelemetryTaskDeletedEventArgs args)
        {
            TelemetryService.TrackEvent("Tasks Deleted");
        }

        private void OnSearchToggle(SearchToggleEventArgs args)
        {
            // Only switching search on is tracked. Switching it off records nothing.
            if (args.ToggledOn)
            {
                TelemetryService.TrackEvent("Search Toggled On");
            }
        }

        private void OnTaskProtected(TelemetryPasswordProtectEventArgs args)
        {
            if ( args == null ) { return; }

            var properties = new Dictionary<string, string>() { { "Action", args.Action }, { "Version", "2.0" } };

            TelemetryService.TrackEvent("Task Password Protected", properties);
        }

        private void OnTaskClosed(TelemetryTaskClosedEventArgs args)
        {
            var properties = CreatePropertiesFromTask(args.Task);
            // SaveChanges alone picks the event name, so the saved and discarded cases are counted
            // as separate events with the same property layout.
            var eventString = args.SaveChanges ? "Save Task Changes" : "Discard Task Changes";

            // The task's properties are extended with those the publisher attached to the event
            // before tracking.
            MergeProperties(properties, args.Properties);
            TelemetryService.TrackEvent(eventString, properties);
        }

        private void OnTaskSend(TelemetryTaskSendEventArgs args)
        {
            var properties = CreatePropertiesFromTask(args.Task);
            MergeProperties(properties, args.Properties);

            TelemetryService.TrackEvent("Task Sent", properties);
        }

        private void OnAttach(AttachEventArgs args)
        {
            var properties = new Dictionary<string, string>()
                                {
                                    {"Action", args.AttachAction},
                                    {"Type", args.AttachmentType},
                                    {"Count", args.AttachmentCount.ToString()}
                                };
            if (args.AttachmentSizes != null)
            {
                // The sizes are joined with " bytes; " and the same text is appended, so {100,
                // 250} gives "100 bytes; 250 bytes; ". An empty collection gives " bytes; ".
                properties.Add("AttachmentSizes", string.Join(" bytes; ", args.AttachmentSizes) + " bytes; ");
            }
            TelemetryService.TrackEvent("Attach", properties);
        }

        private void OnPortableDeviceTaskSend(PortableDeviceTaskSendEventArgs args)
        {
            // Properties are built even for a null task, but the work-type flag is added only when
            // a task is present.
            var properties = CreatePropertiesFromTask(args.Task);
            if (args.Task != null)
            {
                // True when the task's WorkTypeId is anything other than Guid.Empty.
                properties.Add("Work Type selected", (args.Task?.WorkTypeId != Guid.Empty).ToString());
            }
            TelemetryService.TrackEvent("FolderWatch Task Sent", properties);
        }

        private void OnProfilingPluginInitiated(ProfilingPluginInitiatedEventArgs args)
        {
            // The system name becomes part of the event name, so each integrating system is
            // tracked as a distinct event rather than as a property.
            TelemetryService.TrackEvent("Profiling Plugin Initiated: " + args.IntegratingSystemName);
        }

        private void OnTaskSplit(TelemetryTaskSplitEventArgs args)
        {
            var properties = CreateSplitPropertiesFromTask(args);

            TelemetryService.TrackEvent("Task Split", properties);
        }

        private IDictionary<string, string> CreateSplitPropertiesFromTask(TelemetryTaskSplitEventArgs args)
        {
           // A SplitTask records only its type and split count. Any other type also records Mode
           // "2.0" and the overlap. For example, three splits of a SplitTask give Type and "Number
           // of splits" = "3" only.
           if (args.TaskType == TaskType.SplitTask)
            {
                return new Dictionary<string, string>() { { "Type", TaskType.SplitTask.ToString() }, { "Number of splits", args.NumberOfSplits.ToString() } };
            }

            return new Dictionary<string, string>() { { "Type", args.TaskType.ToString() }, { "Mode", "2.0" }, { "Number of splits", args.NumberOfSplits.ToString() }, { "Overlap", args.Overlap.ToString() } };
        }

        private void SubscribeToEvents()
        {
            // Thirteen subscriptions are made, one per handler, and each is set up only through
            // the constructor's first-time path.
            EventAggregator.GetEvent<ImportFileEvent>().Subscribe(OnImportFile);
            EventAggregator.GetEvent<TasksRecalledEvent>().Subscribe(OnTasksRecalled);
            EventAggregator.GetEvent<TasksUnlockedEvent>().Subscribe(OnTasksUnlocked);
            EventAggregator.GetEvent<TasksCanceledEvent>().Subscribe(OnTasksCanceled);
            EventAggregator.GetEvent<TelemetryTaskDeletedEvent>().Subscribe(OnDeleteTasks);
            EventAggregator.GetEvent<SearchToggleEvent>().Subscribe(OnSearchToggle);
            EventAggregator.GetEvent<TelemetryPasswordProtectEvent>().Subscribe(OnTaskProtected);
            EventAggregator.GetEvent<TelemetryTaskClosedEvent>().Subscribe(OnTaskClosed);
            EventAggregator.GetEvent<TelemetryTaskSendEvent>().Subscribe(OnTaskSend);
            EventAggregator.GetEvent<AttachEvent>().Subscribe(OnAttach);
            EventAggregator.GetEvent<PortableDeviceTaskSendEvent>().Subscribe(OnPortableDeviceTaskSend);
            EventAggregator.GetEvent<ProfilingPluginInitiatedEvent>().Subscribe(OnProfilingPluginInitiated);
            EventAggregator.GetEvent<TelemetryTaskSplitEvent>().Subscribe(OnTaskSplit);
        }
    }
}
