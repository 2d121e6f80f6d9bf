/*
 * Records a task's start and end times and the work done.
 */
using System;

namespace TalraLio.Client.API.Model
{
    public class Performance
    {
        public DateTime TaskStart { get; set; }
        public DateTime TaskEnd { get; set; }
        public int WorkDone { get; set; }
    }
}
