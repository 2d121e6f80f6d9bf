/*
 * A workflow identified by Id and Name, with its steps; WorkflowSteps starts as null.
 */
namespace TalraLio.Module.Tasks.Models
{
    using System;

    internal class Workflow
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public WorkflowStep[] WorkflowSteps { get; set; }
    }
}
