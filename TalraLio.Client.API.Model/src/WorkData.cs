/*
 * Bundle of workflows and work types; both start as empty lists, so enumerating a new instance
 * needs no null check.
 */
using System.Collections.Generic;
using TalraLio.Client.API.Model.Profiling;

namespace TalraLio.Client.API.Model
{
    public class WorkData
    {
        public WorkData()
        {
            Workflows = new List<Workflow>();
            WorkTypes = new List<WorkType>();
        }

        public IEnumerable<Workflow> Workflows { get; set; }

        public IEnumerable<WorkType> WorkTypes { get; set; }
    }
}
