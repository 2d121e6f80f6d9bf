/*
 * One workflow step: its Id and whether it is an initial step.
 */
namespace TalraLio.Module.Tasks.Models
{
    using System;

    internal class WorkflowStep
    {
        public Guid StepId { get; set; }

        public bool IsInitial { get; set; }
    }
}
