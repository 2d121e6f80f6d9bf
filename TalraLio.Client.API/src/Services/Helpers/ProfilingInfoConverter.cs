/*
 * Turns service-layer work types into the client work type model. It drops disabled ones and
 * copies the rest field by field into a list that is built straight away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Data.Model.Profiling;

namespace TalraLio.Client.API.Services.Helpers
{
    public class ProfilingInfoConverter : IProfilingInfoConverter
    {
        public IEnumerable<WorkType> ConvertWorkTypes(IEnumerable<TalraLio.Services.Common.Model.WorkType> workTypes)
        {
            if (workTypes == null)
            {
                // A null sequence throws ArgumentNullException; an empty one gives an empty list.
                throw new ArgumentNullException("workTypes");
            }

            // ToList materialises the filtered items so ConvertAll can build the result list. A
            // null priority or workflow id becomes Guid.Empty, and Disabled is copied but is
            // always false after the filter.
            return workTypes.Where(w => !w.Disabled).ToList().ConvertAll(w => new WorkType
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
