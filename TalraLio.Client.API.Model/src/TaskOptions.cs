/*
 * Lists the workflows, work types and priorities offered for a task.
 */
using TalraLio.Client.API.Model.Profiling;
using TalraLio.Services.Common;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Model
{
    public class TaskOptions
    {
        /// <summary>
        /// Starts each list empty rather than null, so callers can add to it or enumerate it at
        /// once; the setters can still replace the lists.
        /// </summary>
        public TaskOptions()
        {
            Workflows = new List<Workflow>();
            WorkTypes = new List<WorkType>();
            Priorities = new List<Priority>();
        }

        public List<Workflow> Workflows { get; set; }

        public List<WorkType> WorkTypes { get; set; }

        public List<Priority> Priorities { get; set; }
    }
}
