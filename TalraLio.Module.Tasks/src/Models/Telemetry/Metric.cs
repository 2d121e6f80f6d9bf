/*
 * A named telemetry metric holding a summed value and optional string properties.
 */
using System.Collections.Generic;

namespace TalraLio.Module.Tasks.Models.Telemetry
{
    public class Metric
    {
        public string Name { get; set; }

        public double Sum { get; set; }

        public IDictionary<string, string> Properties { get; set; }
    }
}
