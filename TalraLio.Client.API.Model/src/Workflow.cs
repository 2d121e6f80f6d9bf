/*
 * Workflow definition with caption, name, icon id and sort order; WorkflowSteps starts as an empty
 * list, and each step carries its own WorkflowId and states.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Model
{
    public class Workflow
    {
        public Workflow()
        {
            WorkflowSteps = new List<WorkflowStep>();
        }

        public Guid Id { get; set; }

        public string Caption { get; set; }

        public string Description { get; set; }

        public string Name { get; set; }

        public Guid IconId { get; set; }

        public int SortOrder { get; set; }

        public IList<WorkflowStep> WorkflowSteps { get; set; }
    }
}
