/*
 * Subscribes in the constructor to a shared work data provider and re-raises each
 * WorkDataAvailable delivery as a filtered, name-sorted list of form options through its own
 * DataReceived event. The two request methods only forward to that provider, so results reach
 * callers through the event, never as return values. Requesting by parent value is not supported
 * and throws.
 */
namespace TalraLio.Client.Forms.DataProviders
{
    using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
    using TalraLio.Client.Forms.DataProviders.Interfaces;
    using TalraLio.NetCommon;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TalraLio.Client.API.Model;
    using TalraLio.Client.API.Model.Profiling;
    using TalraLio.Client.Common.Infrastructure.Forms;

    /// <summary>
    /// Turns work types from the shared work data into form options; disabled types are never
    /// offered.
    /// </summary>
    public class WorkTypeDataProvider : IDataProvider
    {
        private readonly bool _excludeVoiceUsage;
        /// <summary>
        /// Starts with an empty handler so OnWorkDataAvailable can raise it without a null check.
        /// </summary>
        public event Action<IEnumerable<FormFieldOption>> DataReceived = c => { };
        private readonly IWorkDataProvider _workDataProvider;

        /// <summary>
        /// With excludeVoiceUsage set, only task work types are listed; otherwise voice work types
        /// are listed too.
        /// </summary>
        public WorkTypeDataProvider(IWorkDataProvider workDataProvider, bool excludeVoiceUsage = false)
        {
            _excludeVoiceUsage = excludeVoiceUsage;
            this._workDataProvider = workDataProvider;
            // Because of this subscription, every WorkDataAvailable event is converted and
            // re-raised, whichever call caused it.
            _workDataProvider.WorkDataAvailable += OnWorkDataAvailable;
        }

        public void RequestData()
        {
            this._workDataProvider.RequestData();
        }

        public void RequestDataForUser(Guid userId)
        {
            this._workDataProvider.RequestDataForUser(userId);
        }

        private void OnWorkDataAvailable(WorkData workData)
        {
            DataReceived(WorkTypeDataProvider.ConvertToFieldOptions(workData.WorkTypes, _excludeVoiceUsage));
        }


        private static IEnumerable<FormFieldOption> ConvertToFieldOptions(IEnumerable<WorkType> workTypes, bool excludeVoiceUsage)
        {
            // Types whose usage is in neither list are always left out, whatever the flag.
            var usageOptions = excludeVoiceUsage ? new[] { WorkTypeUsage.Now } : new[] { WorkTypeUsage.Now, WorkTypeUsage.Voice };
            
            // The query is lazy, so filtering and sorting run each time a subscriber enumerates
            // it, not when DataReceived is raised. Every option gets SortOrder 0, so order comes
            // only from DisplayName, e.g. "Audit" before "Build". Value repeats the name, and
            // workflow and priority come from the type's IWR defaults.
            return workTypes.Where(x => x.Disabled == false)
                .Where(x => usageOptions.Contains(x.Usage))
                .Select(
                x =>
                    new WorkTypeFormFieldOption()
                    {
                        Id = x.Id,
                        DisplayName = x.Name,
                        Value = x.Name,
                        SortOrder = 0,
                        WorkflowId = x.IWR.DefaultWorkflowId,
                        PriorityId = x.IWR.DefaultPriorityId,
                        FormId = x.FormId,
                        DefaultEffortEstimate = x.DefaultEffort,
                        DeadlineManagement = x.DeadlineManagement
                    }).OrderBy(x => x.DisplayName);
        }

        public void RequestData(string parentValue)
        {
            throw new NotSupportedException();
        }
    }
}
