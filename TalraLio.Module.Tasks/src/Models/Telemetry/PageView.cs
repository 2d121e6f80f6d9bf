/*
 * A page view record for telemetry with its target URL, start time and duration. The Properties
 * and Metrics dictionaries start as null.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Module.Tasks.Models.Telemetry
{
    public class PageView
    {
        public string PageName { get; set; }

        public string TargetUrl { get; set; }

        public DateTimeOffset StartTime { get; set; }

        public double Duration { get; set; }

        public IDictionary<string, string> Properties { get; set; }

        public IDictionary<string, double> Metrics { get; set; }
    }
}
