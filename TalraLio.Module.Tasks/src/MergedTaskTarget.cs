/*
 * Plain data holder pairing a task id with a task state id.
 */
using System;

namespace TalraLio.Module.Tasks
{
    public class MergedTaskTarget
    {
        public Guid TaskId { get; set; }
        public Guid TaskStateId { get; set; }
    }
}
