/*
 * Step in a workflow with display text, an initial-step flag, raw integer options and its states;
 * WorkflowStates starts as an empty list, so states can be appended to a new step directly.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Model
{
    public class WorkflowStep
    {
        public WorkflowStep()
        {
            WorkflowStates = new List<WorkflowState>();
        }

        public Guid StepId { get; set; }

        public Guid WorkflowId { get; set; }

        public bool IsInitial { get; set; }

        public int Options { get; set; }

        public IList<WorkflowState> WorkflowStates { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }
    }
}
