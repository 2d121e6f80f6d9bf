/*
 * Fetches work types from the hub service, for one user or with no user given, and maps each
 * service-model work type into the client data-model type. Each call takes a hub instance from the
 * provider. The mapping is a lazy Select, so conversion happens when the caller enumerates the
 * result, and enumerating again repeats it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Data.Model.Profiling;
using TalraLio.Client.API.Services.Providers.Interfaces;

namespace TalraLio.Client.API.Services.Providers
{
    public class ProfilingDataProvider : IProfilingDataProvider
    {
        private readonly IHubServiceProvider _hubServiceProvider;

        public ProfilingDataProvider(IHubServiceProvider hubServiceProvider)
        {
            _hubServiceProvider = hubServiceProvider;
        }

        public IEnumerable<WorkType> GetWorkTypes(Guid userId)
        {
            var workTypes = _hubServiceProvider.GetInstance().GetWorkTypes(userId);
            return Convert(workTypes);
        }

        public IEnumerable<WorkType> GetWorkTypes()
        {
            var workTypes = _hubServiceProvider.GetInstance().GetWorkTypes();
            return Convert(workTypes);
        }

        private IEnumerable<WorkType> Convert(IEnumerable<global::TalraLio.Services.Common.Model.WorkType> workTypes)
        {
            return workTypes.Select(w => new WorkType
            {
                Id = w.Id,
                Name = w.Name,
                DefaultPriorityId = w.PriorityId ?? Guid.Empty,
                DefaultWorkflowId = w.WorkflowId ?? Guid.Empty,
                FormId = w.FormId,
                CurrentFormInstanceId = w.CurrentFormInstanceId,
                Usage = w.Usage,
                Disabled = w.Disabled,
                DefaultEffort = w.DefaultEffort,
                EffortMultiplier = w.EffortMultiplier,
                DeadlineManagement = w.DeadlineManagement,
                Filename = w.Filename
            });
        }
    }
}
