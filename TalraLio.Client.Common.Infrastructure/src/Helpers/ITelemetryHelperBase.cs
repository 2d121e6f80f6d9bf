/*
 * Declares telemetry for task operations: page view tracking keyed by a task or a task type, and
 * building and merging property dictionaries.
 */
using System.Collections.Generic;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.API.Telemetry;
using TalraLio.Client.API.Telemetry.Operations;
using TalraLio.NetCommon;
using Model = TalraLio.Client.API.Model;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Telemetry for task operations (the public surface of TelemetryHelperBase).
    /// </summary>
    public interface ITelemetryHelperBase
    {
        /// <summary>
        /// Takes the event aggregator through a method rather than a constructor.
        /// </summary>
        void InitialiseEventAggregator(IEventAggregator eventAggregator);

        PageViewOperation TrackTaskPageViewOperation(Model.Task task, string taskAction, string nowOrVoice);

        /// <summary>
        /// Takes only a task type, for when no task object is at hand.
        /// </summary>
        PageViewOperation TrackTaskPageViewOperation(TaskType taskType, string taskAction, string nowOrVoice);

        IDictionary<string, string> CreatePropertiesFromTask(Model.Task task);

        /// <summary>
        /// Takes a concrete Dictionary and attaches it to an operation, while MergeProperties works
        /// on two IDictionary instances.
        /// </summary>
        void AddProperties(Operation operation, Dictionary<string, string> extraProperties);

        void MergeProperties(IDictionary<string, string> initialProperties, IDictionary<string, string> extraProperties);
    }
}
