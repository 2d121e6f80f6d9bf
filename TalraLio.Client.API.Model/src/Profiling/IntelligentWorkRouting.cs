/*
 * Default priority and workflow, given by id and name, that a work type carries in its IWR
 * property.
 */
using System;

namespace TalraLio.Client.API.Model.Profiling
{
    public class IntelligentWorkRouting
    {
        public Guid DefaultPriorityId { get; set; }

        public Guid DefaultWorkflowId { get; set; }

        public string DefaultPriorityName { get; set; }

        public string DefaultWorkflowName { get; set; }
    }
}
