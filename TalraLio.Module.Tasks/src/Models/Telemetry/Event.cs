/*
 * A named telemetry event with string properties and numeric metrics; both dictionaries are null
 * until set.
 */
using System.Collections.Generic;

namespace TalraLio.Module.Tasks.Models.Telemetry
{
    public class Event
    {
        public string Name { get; set; }

        public IDictionary<string, string> Properties { get; set; }

        public IDictionary<string, double> Metrics { get; set; }
    }
}
